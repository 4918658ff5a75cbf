/*
 * Shows a card's face partway through a rotation. When its y angle is between 90 and 180 and
 * MiniGameManager allows it, the face goes onto the card and its DummyCard child, once per turn
 * until setCardChangeFlg clears cardChangeFlg. On reset or pass, the card returns to card_back
 * once it is under 90 degrees.
 */
using UnityEngine;

public class CardManager : MonoBehaviour {

	//MiniGameMangerクラスの変数宣言
	private MiniGameManager mgm;
	//Spriteコンポーネントの変数宣言
	private UISprite uisCard;

	//ダミーカード変数宣言
	private GameObject goCardDummy;
	private UISprite uisCard_Dummy;

	//カード切り替えの際に使用するフラグ
	private bool cardChangeFlg;

	//カード番号
	public int iCardNo;

	//初期化
	void Start () {
		//カードのスプライトコンポーネントを取得
		mgm = GameObject.FindGameObjectWithTag("MiniGameMng").GetComponent<MiniGameManager>();
		uisCard = gameObject.GetComponent<UISprite>();

		//ダミーカード取得
		goCardDummy = gameObject.transform.FindChild("DummyCard").gameObject;
		// Start expects a child named DummyCard; FindChild returns null otherwise, and .gameObject
		// then throws.
		uisCard_Dummy = goCardDummy.GetComponent<UISprite>();
	}

	//毎フレーム毎処理
	void Update () {
		//カードの処理
		//カードの回転状態
		if(gameObject.transform.localEulerAngles.y > 90.0f){
			//カードが対象のカードの回転状況が180度未満なら表にならダミーカードを表にする
			if((gameObject.transform.localEulerAngles.y < 180.0f) && !cardChangeFlg && !mgm.getResetFlg() && mgm.getDummyChange()){
					//ダミーカードを表示
					goCardDummy.SetActive(true);
	
					//プレイヤーカードの差し替え
					chnageSprite();

					//ダミーカードの差し替えを無効化
					cardChangeFlg = true;
				}
		}
		//リセットフラグを取得
		if(mgm.getResetFlg() || mgm.getPassFlg()){
			//カードが隠れてたら下記処理を行う
			if(gameObject.transform.localEulerAngles.y < 90.0f){
				//ダミーカードを非表示
				goCardDummy.SetActive(false);
				//プレイヤーカードの裏面処理
				uisCard.spriteName = "card_back";
			}
		}
	}

	//スプライトの差し替え処理
	private void chnageSprite(){
		// Only iCardNo 1 or 2 picks a face; any other value leaves both sprites unchanged. For
		// example, iCard1No 7 gives the sprite name card7.
		if(iCardNo == 1){
			uisCard.spriteName = "card" + mgm.iCard1No.ToString();
			uisCard_Dummy.spriteName = "card" + mgm.iCard1No.ToString();
		}else if(iCardNo == 2){
			uisCard.spriteName = "card" + mgm.iCard2No.ToString();
			uisCard_Dummy.spriteName = "card" + mgm.iCard2No.ToString();
		}
	}

	//外部から呼び出すメソッド
	public void rotateObj(){
		chnageSprite();
	}

	//ダミーカード切り替えフラグの変更
	public void setCardChangeFlg(bool flg){
		cardChangeFlg = flg;
	}
}
