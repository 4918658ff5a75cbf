/*
 * Builds an auto-advancing ad carousel from a JSON array and keeps a row of position dots in step
 * with it. LoadJSONWithFile reads a Resources text asset, and SetupScrollAdsView turns each entry
 * into a grid child carrying an AdsObject, a texture and a button link, then lays out one
 * indicator per entry. Awake wires UICenterOnChild's onCenter to OnCenterCallback, which copies
 * the centered item's tag into currentScreenNum and repaints the dots. Awake also starts
 * spawnLoop, which centers the next grid child every populationRate seconds and wraps back to the
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;


public class AdsScrollViewController : MonoBehaviour
{
    public Transform positionIndicatorsParent;  //indicators Root Node
    public GameObject indicatorPrefabRef;       //Image Script Root Node
    public UIGrid go_Grid;
    public GameObject adsItemPrefabRef; //広告アイテムのプレハブ
    GameObject[] arrayItems;            //生成した広告People'sのオブジェクト格納
    int maxScreens;                     //スクロールスクリーン羅列最大数
    int currentScreenNum;               //現在のスクロールスクリーン羅列座標（アクティブ座標）
    GameObject[] indicators;            //インジケーターを羅列列化
    public float distanceBetweenIndicators = 10f;   //インジゲーターの羅列幅データ。UIGrid.cellWidthである。
    public float populationRate = 5f;   //広告画像スクロール頻度（秒単位）
    //ジェイソンファイルから行われるGrid生成に使用
    void Awake()
    {
        // go_Grid must carry a UICenterOnChild, because its onCenter callback is what moves
        // currentScreenNum.
        UICenterOnChild az = go_Grid.GetComponent<UICenterOnChild>();
        az.onCenter = OnCenterCallback;
        currentScreenNum = 0;
        // The loop waits before its first step, so the first automatic advance comes
        // populationRate seconds after Awake.
        StartCoroutine("spawnLoop");
    }
    /// <summary>
    /// 中心に移動した時のコールバック
    /// </summary>
    /// <param name='centeredObject'>
    /// Centered object.
    /// </param>
    void OnCenterCallback(GameObject centeredObject)
    {
        AdsObject az = centeredObject.GetComponent<AdsObject>();
        // The tag is the entry's JSON array index, so indicator s always pairs with ad item s.
        currentScreenNum = az.tag;
        refreshCurrentScreenIndicator();
    }
    /// <summary>
    /// リソースフォルダからローカルJSONデータロード
    /// </summary>
    /// <param name="fileName">
    /// Jsonファイルへのパス
    /// </param>
    public void LoadJSONWithFile(string fileName)
    {
        TextAsset text = Resources.Load(fileName) as TextAsset;
        string dataAsJson = text.text;
        // The JSON top level must be an array of objects with image, linkAndroid and linkIos keys,
        // or this cast or the later lookups fail.
        var dic = (IList)MiniJSON.Json.Deserialize(dataAsJson);
        SetupScrollAdsView(dic);
    }
    /// <summary>
    /// JSONデータから広告サブアイテムをインスタンス化
    /// </summary>
    /// <param name="items">
    /// キャンペーンアイテムをテンポラリデータとして含む
    /// </param>
    void SetupScrollAdsView(IList items)
    {
        /// <summary>
        /// ローカルJSONファイルを読み込んで、Fileデータから。
        /// ・広告People'sを作成する
        /// </summary>
        arrayItems = new GameObject[items.Count];
        maxScreens = items.Count;
        int s = 0;
        // アイテム分ループし広告アイテム作成
        foreach (IDictionary item in items)
        {
            string imageName = (string)item["image"];
            // 広告アイテム作成
            GameObject adsItemGameObject = (GameObject)Instantiate(adsItemPrefabRef);
            // 広告role付与
            AdsObject ao = (AdsObject)adsItemGameObject.gameObject.AddComponent(typeof(AdsObject));
            ao.androidURL = (string)item["linkAndroid"];
            ao.iosURL = (string)item["linkIos"];
            // The prefab must carry a BtnMng whose strArrArg has room at index 0; the button gets
            // the Android link only.
            adsItemGameObject.gameObject.GetComponent<BtnMng>().strArrArg[0] = (string)item["linkAndroid"];
            // Entries are numbered in array order, so the third entry gets tag 2.
            ao.tag = s;

            arrayItems[s] = adsItemGameObject;
            // 広告テクスチャ動的ロード
            UITexture uiT = adsItemGameObject.GetComponent<UITexture>();
            // The image value is a texture path relative to a Resources folder, without extension.
            Texture loadTexture = Resources.Load(imageName) as Texture;
            uiT.mainTexture = loadTexture;
            // Resizes the widget to the loaded texture's own pixel size.
            uiT.MakePixelPerfect();
            // GridにAdsObjectアイテムを追加する
            NGUITools.AddChild(go_Grid.gameObject, adsItemGameObject);
            go_Grid.Reposition();
            //テンポラリ広告オブジェクトを削除
            Destroy(adsItemGameObject);
            s++;
        }
        // Indicator（ポジションインジケーター）をNGUIを使用して省力的に描画
        instantiatePositionIndicator();
    }
    /// <summary>
    /// インジケーターをオブジェクト化する処理
    /// </summary>
    void instantiatePositionIndicator()
    {
        float os_indicatorsWidth = maxScreens * distanceBetweenIndicators;
        float os_initPos_x = 0;

        // For 3 indicators 10 apart the width is 30 and x starts at -(30-10)/2 = -10, giving -10,
        // 0, 10; for 4 the start is -40/2 = -20, giving -20, -10, 0, 10.
        os_initPos_x -= (maxScreens % 2 == 0) ? os_indicatorsWidth / 2f : (os_indicatorsWidth - distanceBetweenIndicators) / 2;
        indicators = new GameObject[maxScreens];
        for (int s = 0; s < maxScreens; s++)
        {
            GameObject go_indicator = (GameObject)Object.Instantiate(indicatorPrefabRef);
            go_indicator.transform.parent = positionIndicatorsParent;
            // Only x is stepped along the row; y and z are taken from the parent's world position
            // and used as local values.
            go_indicator.transform.localPosition = new Vector3(os_initPos_x, positionIndicatorsParent.position.y, positionIndicatorsParent.position.z);
            // Setting transform.parent keeps the world scale, so the local scale is reset to 1
            // here.
            go_indicator.transform.localScale = new Vector3(1, 1, 1);
            os_initPos_x += distanceBetweenIndicators;
            indicators[s] = go_indicator;
        }
    }
    void refreshCurrentScreenIndicator()
    {
        for (int s = 0; s < maxScreens; s++)
        {
            // Exactly one dot turns orange when currentScreenNum is in range; both sprite names
            // must exist in the atlas.
            if (s == currentScreenNum)
            {
                indicators[s].GetComponent<UISprite>().spriteName = "orange_point";
            }
            else
            {
                indicators[s].GetComponent<UISprite>().spriteName = "white_point";
            }
        }
    }
    void nextItem()
    {
        List<Transform> az = go_Grid.GetChildList();
        Transform go;
        // Wraps around: with 3 children and currentScreenNum 2, the next target is az[0].
        if (currentScreenNum + 1 >= az.Count)
        {
            go = az[0];
        }
        else
        {
            go = az[currentScreenNum + 1];
        }
        if (go == null)
        {
            return;
        }
        UICenterOnChild dd = go_Grid.GetComponent<UICenterOnChild>();
        // currentScreenNum is not changed here; it follows from OnCenterCallback once the grid
        // reports the new centered child.
        dd.CenterOn(go.transform);
    }
    IEnumerator spawnLoop()
    {
        while (true)
        {
            // The loop never ends by itself; it stops only when Unity stops the coroutine with its
            // object.
            yield return new WaitForSeconds(populationRate);
            nextItem();
        }
    }
}
