/*
 * Lets the player move a piece of room furniture by long-pressing it, dragging it, and letting go,
 * and keeps its NGUI draw order right against whatever it overlaps. LongTap arms the drag by
 * enabling UIDragObject and TweenRotation and making the sprite half transparent. OnDrag then
 * moves the piece to the touch point while the long tap is active. OnDragEnd clamps the piece to
 * the floor bounds, restores its look, and saves the floored position through InteriorManager. The
 * trigger callbacks track the ladder collider and call changeDepth, which compares bottom edges to
 * decide which sprite draws in front. chkAction blocks all of this while the character is using
 * the piece.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using System.Collections;

public class Drag : MonoBehaviour
{
    private GameMainManager gcGame;
    private InteriorManager im;
    private UIButtonLongTapComponent ubltc;
    /// <summary>
    /// Set only by LongTap and cleared in OnDragEnd; OnDrag moves the piece to the touch point only
    /// while it is true.
    /// </summary>
    private bool isLongTap;

    private bool isDrag;
    /// <summary>
    /// True until the first trigger contact, which runs one depth pass as if dragging.
    /// OnTriggerStay skips its Interior2 height cap until then.
    /// </summary>
    private bool isFrist = true;

    [NonSerialized]
    public float floorXMax = 300f;
    [NonSerialized]
    public float floorXMin = -320f;
    [NonSerialized]
    public float floorYMax;//床の最終地点
    [NonSerialized]
    public float floor2ndYMinMulti;//２階にある建っているものの高さ
    /// <summary>
    /// Set on entering or staying in the RadderCollier trigger and cleared on leaving it; OnDragEnd
    /// also clears it when the second floor is not set.
    /// </summary>
    private bool On2ndFloor;

    private bool isStay;
    private string StayName;

    [NonSerialized]
    public int interiorNo;
    private int[] depthArr = new int[]{0,12,11,13,14,16};

    private UISprite ownUIS;//自身
    private float underPos;
    private float otherUnderPos;
    [NonSerialized]
    public int objNo;//この部屋にあるオブジェクトのナンバー

    void Awake()
    {
        // Both managers must be on the object tagged Manager.
        im = GameObject.FindWithTag("Manager").GetComponent<InteriorManager>();
        gcGame = GameObject.FindWithTag("Manager").GetComponent<GameMainManager>();

        ubltc = this.GetComponent<UIButtonLongTapComponent>();
    }

    void Start()
    {
        ubltc.SetButtonAction(shortTap, LongTap, true);
        StartCoroutine("getUISprite");
    }

    /// <summary>
    /// Finds the sprite that changeDepth and the tinting code use, but only once interiorNo is set.
    /// Later calls return at once if the sprite is already found.
    /// </summary>
    private IEnumerator getUISprite()
    {
        if (ownUIS)
        {
            yield break;
        }
        // Polls once per frame until another component assigns interiorNo.
        while (interiorNo == 0) //interiorナンバー指定まで待つ
        {
            yield return 0;
        }
        // Piece 4 draws its main art on the child Body. The root sprite is tinted separately in
        // LongTap and OnDragEnd.
        if (interiorNo == 4)
        {
            ownUIS = transform.FindChild("Body").gameObject.GetComponent<UISprite>();
        }
        else
        {
            ownUIS = GetComponent<UISprite>();
        }

        yield break;
    }

    void OnPress(bool isDown)
    {
        if (!gcGame.getTutorialEnd()) return;
        TimeManager.instance.startAdCount(0);
        // Release also covers a missed press: it stops the wobble, resets the tilt, and plays the
        // drop sound.
        if (isDown == false)//Press押し損なった場合を含めての呼び出し
        {
            GetComponent<TweenRotation>().enabled = false;
            transform.SetLocalEulerAnglesZ(0);
            AudioController.Play("SE_separate");
        }
        else
        {
            if (!chkAction()) return;
        }
    }

    void OnDragStart()
    {
        if (!chkAction()) return;

        // Interior6 can't be dragged while im.toiletChk is false, and nothing can be dragged
        // before the tutorial ends.
        if (((name == "Interior6") && !im.toiletChk())|| !gcGame.getTutorialEnd())
        {
            GetComponent<UIDragObject>().enabled = false;
            return;
        }
        if(gcGame.getTutorialEnd())
            GetComponent<UIDragObject>().enabled = true;
    }

    void OnDrag(Vector2 delta)
    {
        if (!gcGame.getTutorialEnd()) return;
        TimeManager.instance.startAdCount(0);
        // The character is using this piece, so the drag is cancelled. The wobble stops, the piece
        // and the character lose their tilt, and the sprite turns opaque again.
        if (!chkAction())
        {
            GetComponent<TweenRotation>().enabled = false;
            transform.SetLocalEulerAnglesZ(0);
            gcGame.goChara.transform.SetLocalEulerAnglesZ(0);
            ownUIS.color = new Color32(255, 255, 255, 255);
            isDrag = false;
            return;
        }
        
        if (((name == "Interior6") && !im.toiletChk()))
        {
            GetComponent<UIDragObject>().enabled = false;
            return;
        }
        isDrag = true;
        // Without a long tap this method never sets the position.
        if (isLongTap)
        {
            Vector2 pos = UICamera.lastTouchPosition;    //タッチした場所
            // Converts the touch point through the current UI camera and keeps the piece's own z,
            // so only x and y follow the finger.
            Vector2 position = UICamera.currentCamera.ScreenToWorldPoint(pos);//ScreenからWorldに座標変換
            transform.position = new Vector3(position.x, position.y, transform.position.z);

            // Y is capped at floorYMax, except for the multiple piece when second-floor setting is
            // on, which may rise above it.
            if (transform.localPosition.y > floorYMax && interiorNo != im.iMultipleNo)
            {
                transform.SetLocalPositionY(floorYMax);
            }
            else if (transform.localPosition.y > floorYMax && interiorNo == im.iMultipleNo && !im.is2ndFloorSetting)
            {
                transform.SetLocalPositionY(floorYMax);
            }
            if (gameObject.CompareTag("tv")){
                // A tv is kept between -135 and floorYMax. Returning after the lower clamp skips
                // the upper check for that frame.
                if (transform.localPosition.y < -135)
                {
                    transform.SetLocalPositionY(-135);
                    return;
                }
            }
            if (gameObject.CompareTag("tv"))
            {
                if (transform.localPosition.y > floorYMax)
                {
                    transform.SetLocalPositionY(floorYMax);
                }
            }
        }
    }

    void OnDragEnd()
    {
        isDrag = false;
        // Three clamp rules apply. The multiple piece (not a tv) gets a floor-dependent Y limit
        // and the floorX limits. Piece 6 and tv get the fixed box x in [-230, 230] and y >= -250.
        // Any other piece is clamped only on x. For example, x = 350 with floorXMax 300 becomes
        // 300.
        if (interiorNo == im.iMultipleNo && !gameObject.CompareTag("tv"))
        {
            if (!im.is2ndFloorSetting)
                On2ndFloor = false;
            if (On2ndFloor)
            {
                if (transform.localPosition.y < floor2ndYMinMulti)
                {
                    transform.SetLocalPositionY(floor2ndYMinMulti);
                }
            }
            else if (transform.localPosition.y > floorYMax)
            {
                transform.SetLocalPositionY(floorYMax);
            }

            if (transform.localPosition.x < floorXMin)
            {
                transform.SetLocalPositionX(floorXMin);
            }
            else if (transform.localPosition.x > floorXMax)
            {
                transform.SetLocalPositionX(floorXMax);
            }
        }
        else
            if (interiorNo == 6 || gameObject.CompareTag("tv"))
            {
                if (transform.localPosition.x < -230)
                {
                    transform.SetLocalPositionX(-230);
                }
                else if (transform.localPosition.x > 230)
                {
                    transform.SetLocalPositionX(230);
                }
                if (transform.localPosition.y < -250)
                {
                    transform.SetLocalPositionY(-250);
                }
            }
            else
                if (transform.localPosition.x < floorXMin)
                {
                    transform.SetLocalPositionX(floorXMin);
                }
                else if (transform.localPosition.x > floorXMax)
                {
                    transform.SetLocalPositionX(floorXMax);
                }

        ownUIS.color = new Color32(255, 255, 255, 255);
        if (interiorNo == 4)
        {
            GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        }
        GetComponent<UIDragObject>().enabled = false;
        GetComponent<TweenRotation>().enabled = false;
        isLongTap = false;
        // Saves the floored coordinates, so 12.7 becomes 12 and -3.2 becomes -4.
        im.savePosition(interiorNo, Mathf.Floor(transform.localPosition.x), Mathf.Floor(transform.localPosition.y), objNo);
        transform.SetLocalEulerAnglesZ(0);
        AudioController.Play("SE_separate");
    }

    void shortTap()
    {
    }

    /// <summary>
    /// Arms a drag: plays the hold sound, enables UIDragObject, sets alpha to 128 (about half), and
    /// starts the wobble. It does nothing before the tutorial ends, while chkAction fails, or for a
    /// locked Interior6.
    /// </summary>
    void LongTap()
    {
        if (!gcGame.getTutorialEnd()) return;
        if (!chkAction())
        {
            return;
        }
        
        if (((name == "Interior6") && !im.toiletChk()))
        {
            GetComponent<UIDragObject>().enabled = false;
            return;
        }
        AudioController.Play("SE_hold");
        isLongTap = true;
        GetComponent<UIDragObject>().enabled = true;
        if (interiorNo == 4)
        {
            GetComponent<UISprite>().color = new Color32(255, 255, 255, 128);
        }
        ownUIS.color = new Color32(255, 255, 255, 128);
        GetComponent<TweenRotation>().enabled = true;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.name == "RadderCollier")
        {
            On2ndFloor = true;
        }
        // The first contact runs changeDepth with isDrag forced true, so Interior-tagged colliders
        // are not skipped and the starting draw order gets set.
        if (isFrist)
        {
            StartCoroutine("getUISprite");
            isDrag = true;
            changeDepth(collider);
            isDrag = false;
            isFrist = false;
        }
    }

    /// <summary>
    /// Higher NGUI depth draws on top. The piece whose bottom edge is lower on screen goes in
    /// front. For example, own y 0 with height 100 gives a bottom of -50. Another piece at y 20
    /// with height 60 gives -10. Since -50 &lt; -10, this piece takes the other's depth + 1.
    /// </summary>
    private void changeDepth(Collider collider)
    {
        if (gameObject.CompareTag("tv") || collider.gameObject.CompareTag("tv")) return;

        if (collider.gameObject.CompareTag("Interior") || collider.gameObject.CompareTag("Chara")) //家具
        {
            if (collider.gameObject.CompareTag("Chara"))
            {
                // Depth is left alone while the character animates, food is being given, or the
                // cancel-sink flag is set.
                if (collider.gameObject.GetComponent<CharaCtrl>().isPlayAnimation || gcGame.bGivingFood || collider.gameObject.GetComponent<CharaCtrl>().getCancelSink())
                {
                    return;
                }
            }
            // Interior2 only ever pushes this piece above itself and never below.
            if (collider.gameObject.name == "Interior2")//シリアルラック
            {
                if (ownUIS.depth <= collider.gameObject.GetComponent<UISprite>().depth)
                {
                    ownUIS.depth = collider.gameObject.GetComponent<UISprite>().depth + 1;
                }
                return;
            }
            // Against other furniture, depth changes only while dragging or on the first contact.
            // Against the character, it changes every time.
            if(!isDrag && collider.gameObject.CompareTag("Interior"))
            {
                return;
            }

            underPos = transform.localPosition.y - ownUIS.height / 2;//自身の底辺
            if (collider.gameObject.name == "Interior2")//シリアルラック
            {
                otherUnderPos = collider.gameObject.transform.localPosition.y - collider.gameObject.GetComponent<UISprite>().height;
            }
            else
            if (collider.gameObject.CompareTag("Interior"))//家具類
            {
                otherUnderPos = collider.gameObject.transform.localPosition.y - collider.gameObject.GetComponent<UISprite>().height / 2;
            }
            else
            {
                // For the character, its own y counts as its bottom edge.
                otherUnderPos = collider.gameObject.transform.localPosition.y;//その他
            }

            if (underPos < otherUnderPos) //自身が他のオブジェクト手前にいる時
            {
                // Piece 4 takes +2 and its Table child sits one below it, so both draw above the
                // collider.
                if (interiorNo == 4)
                {
                    ownUIS.depth = collider.gameObject.GetComponent<UISprite>().depth + 2;
                    
                    transform.FindChild("Table").gameObject.GetComponent<UISprite>().depth = ownUIS.depth - 1;//機材は下にしてあげる
                    return;
                }
                if (interiorNo == 6)
                {
                    // Piece 6 draws its children one above its own sprite.
                    ownUIS.depth = collider.gameObject.GetComponent<UISprite>().depth +1;

                    foreach(Transform t in transform)
                    {
                        t.GetComponent<UISprite>().depth = ownUIS.depth + 1;
                    }
                    return;
                }
                ownUIS.depth = collider.gameObject.GetComponent<UISprite>().depth + 1;
            }
            else //自分が後ろにいる時
            {
                if (interiorNo == 4)
                {
                    ownUIS.depth = collider.gameObject.GetComponent<UISprite>().depth - 1;

                    transform.FindChild("Table").gameObject.GetComponent<UISprite>().depth = ownUIS.depth - 1;//機材は下にしてあげる
                }
                else
                if (interiorNo == 6)
                {
                    // Piece 6 goes to -2 so that its children, at +1, still stay below the
                    // collider.
                    ownUIS.depth = collider.gameObject.GetComponent<UISprite>().depth - 2;
                    foreach (Transform t in transform)
                    {
                        t.GetComponent<UISprite>().depth = ownUIS.depth +1;
                    }
                }
                else
                {
                    // On the second floor the multiple piece uses the fixed depth 12 instead of
                    // following the collider.
                    if (interiorNo == im.iMultipleNo && On2ndFloor)
                    {
                        ownUIS.depth = 12;
                        return;
                    }
                    ownUIS.depth = collider.gameObject.GetComponent<UISprite>().depth - 1;
                }
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (StayName == collider.gameObject.name)
        {
            isStay = false;
        }
            if (collider.gameObject.name == "RadderCollier")
        {
            On2ndFloor = false;
        }
        // When the character leaves Interior3, its cancel-sink flag is cleared, so changeDepth
        // treats it normally again.
        if(gameObject.name=="Interior3" && collider.gameObject.CompareTag("Chara"))
        {
            collider.gameObject.GetComponent<CharaCtrl>().setCancelSink(false);
        }
    }

    /// <summary>
    /// Runs for each physics step while the colliders overlap, so the depth keeps updating as
    /// either object moves.
    /// </summary>
    private void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject.name == "RadderCollier")
        {
            On2ndFloor = true;
        }
        if (collider.gameObject.name == "Interior2" && !On2ndFloor && !isFrist)
        {
            if (transform.localPosition.y > floorYMax)
            {
                transform.SetLocalPositionY(floorYMax);
            }
        }
        changeDepth(collider);
    }

    /// <summary>
    /// Returns false when the character occupies this piece. That means piece 3 while it is in the
    /// house, piece 4 while it is on the running wheel, piece 7 while it is on the waterer, and
    /// piece 5 while it is on the multiple piece and targeting this objNo. With no character, the
    /// result is always true.
    /// </summary>
    private bool chkAction()
    {
        if(!gcGame.ccChara)return true;

        if ((interiorNo == 3 && gcGame.ccChara.inHouse)
            || (interiorNo == 4 && gcGame.ccChara.onRunningWheel)
            || (interiorNo == 7 && gcGame.ccChara.bOnWaterer))
        {
            return false;
        }
        if (interiorNo == 5 && gcGame.ccChara.bOnMultiple && objNo == gcGame.ccChara.iTerget)
        {
            return false;
        }
        return true;
    }
    public bool getIsLongTap() { return isLongTap; }
}
