/*
 * Drives a loading screen for asset-bundle downloads. Awake takes GameMainManager and
 * AssetBundleDownlader from the Manager-tagged object. Start launches moveONTurningWheel, which
 * picks a random skin for the spinning object and starts its looping rotation, then shows the
 * download count. Each frame, Update speeds up the spin and the character animation toward fixed
 * caps and starts changeGuageFill. That coroutine waits until the downloader reports a download in
 * progress, then copies its progress into the gauge and refreshes the count label.
 */
using UnityEngine;
using System.Collections;

public class AssetLoading : MonoBehaviour {

	private AssetBundleDownlader abd;
	GameMainManager gcGame ;
	public GameObject goTurningWheel ;
	TweenRotation trTurningWheel ;
	UISprite uisTurningWheel ;
	GameObject goParticle ;
	UISprite uisTable ;
	public UISpriteAnimation uisaChara ;
	public GameObject goGuageBg ;
	public UISprite uisGuage ;
	public UILabel uilProgress ;
	private int iDLCompAssetBundleNum ;
	private bool bDLFlg ;
	private int iAssetBundleNum = 7 ;
	private string ObjName ;

	// Use this for initialization
	void Awake () {
		gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>() ;
		abd = GameObject.FindGameObjectWithTag("Manager").GetComponent<AssetBundleDownlader>();
	}

	// Update is called once per frame
	void Update () {
		//回転物のスピードを上げる
		if( trTurningWheel.duration > 0.7f )
		{
			// Duration shrinks by the elapsed seconds each frame until it is at or below 0.7, so
			// the loop spins faster; from 2.0 it reaches the cap after about 1.3 seconds.
			trTurningWheel.duration-=Time.deltaTime ;
		}

		//キャラのアニメーション再生速度を早める
		if( uisaChara.framesPerSecond < 10 )
		{
			// Rises by one per frame, so from 0 it reaches 10 after ten frames.
			uisaChara.framesPerSecond++ ;
		}

		//ロードバーの増加処理
		StartCoroutine( "changeGuageFill" ) ;
	}

	IEnumerator Start()
	{
		//回転物の動きを開始する
		StartCoroutine ("moveONTurningWheel") ;
		iDLCompAssetBundleNum = 0 ;
		// Only the object named AssetLoading shows the count at start; the loop yields one frame
		// at a time while abd is still null.
		if( gameObject.name == "AssetLoading" )
		{
			while( abd == null )
			{
				yield return 0 ;
			}
			// The label reads downloaded／total, for example 3／7.
			uilProgress.text = abd.getDLNum().ToString() + "／" + abd.getAssetBundleNum() ;
		}

	}

	IEnumerator changeGuageFill()
	{
		//ロードクラスがnullか
		if( abd == null || uisGuage == null ) 
		{
			// Ends quietly when either the downloader or the gauge sprite is missing.
			yield break ;
		}

		//疑似ローダーが開始されるのを待つ
		while( !abd.getNowDLFlg() )
		{
			// Idles here one frame at a time until the downloader reports a download in progress.
			yield return 0 ;
		}
		bDLFlg = abd.getDLFlg() ;

		//ロードバーの変更
		uisGuage.fillAmount = abd.getLoadProgress() ;
		// The count is refreshed when the bar is full while the download is still running and not
		// yet successful.
		if( uisGuage.fillAmount == 1.0f && !abd.getSuccessFlg() && abd.getNowDLFlg() )
		{
			uilProgress.text = abd.getDLNum().ToString() + "／" + abd.getAssetBundleNum() ;
		}

		//ロード中であればオブジェクトを表示
		if( !goGuageBg.activeSelf ){ goGuageBg.SetActive(true) ;}

		//ロード終了時のすべての処理
		if( abd.getSuccessFlg() )
		{
			// Once the download succeeds, the label shows the final count.
			uilProgress.text = abd.getDLNum().ToString() + "／" + abd.getAssetBundleNum() ;
		}

	}

	/// <summary>
	/// 回転物をランダムで決めて動かす処理
	/// </summary>
	/// <returns> 無し </returns>	
	IEnumerator moveONTurningWheel()
	{
		//1~3のランダム値を算出
		int iRandomNo = Random.Range(1,4) ;
		uisTurningWheel = goTurningWheel.transform.FindChild("Body").gameObject.GetComponent<UISprite>() ;
		uisTable = goTurningWheel.transform.FindChild("Table").gameObject.GetComponent<UISprite>() ;
		// Random.Range with ints excludes the upper bound, so iRandomNo is 1, 2 or 3; for 2 the
		// body becomes doods4_wood2 and the table doods4_wood1.
		uisTurningWheel.spriteName = "doods4_" + getSpriteName(iRandomNo) + "2" ;
		uisTable.spriteName = "doods4_" + getSpriteName(iRandomNo) + "1" ;
		uisTurningWheel.GetComponent<UISprite>().spriteName = "doods4_" + getSpriteName(iRandomNo) + "2" ;
		trTurningWheel = goTurningWheel.transform.FindChild("Body").GetComponent<TweenRotation>() ;
		trTurningWheel.from.z = 0f ;

		// The spin direction follows this object's Y angle: unrotated objects turn to -359, any
		// other angle turns to +359, looping.
		if( transform.localEulerAngles.y == 0.0f ){
			trTurningWheel.to.z = -359f ;
		}else{
			trTurningWheel.to.z = 359f ;
		}
		trTurningWheel.style = UITweener.Style.Loop ;
		goTurningWheel.GetComponent<UISprite>().enabled = false ;
		// The sound and the rotation start half a second after the skins are set.
		yield return new WaitForSeconds( 0.5f ) ;
		AudioController.Play("SE_roll") ;
		trTurningWheel.enabled = true ;
		if( iRandomNo == 2 || iRandomNo == 4 )
		{
			// Skins numbered 2 or 4 get a particle object loaded from a numbered path and parented
			// to the wheel; OnDestroy removes it.
			goParticle = MyLibrary.MyMethod.setInstantiate("Layout/Interior4/Particle" + iRandomNo.ToString()) ;
			MyLibrary.MyMethod.setParrent(ref goParticle ,ref goTurningWheel ,Vector3.one ,Vector3.zero ,"None") ;
		}
	}

	/// <summary>
	/// ランダムで決められた数値を返す
	/// </summary>
	/// <param  name="iGoodsNo"> ランダム値 </param>
	/// <returns> 各ランダム種類の文字 </returns>	
	private string getSpriteName( int iGoodsNo  )
	{
		string sSpriteName = string.Empty ;
		// Numbers outside 1 to 4 return an empty string.
		switch(iGoodsNo)
		{
		case 1:
			sSpriteName = "standard" ;
			break;
		case 2:
			sSpriteName = "wood" ;
			break;
		case 3:
			sSpriteName = "street" ;
			break;
		case 4:
			sSpriteName = "japan" ;
			break;
		}
		return sSpriteName ;
	}

	void OnDestroy()
	{
		// goParticle stays null unless a particle was created for skin 2 or 4.
		if( goParticle != null )
		{
			GameObject.Destroy(goParticle) ;
			goParticle = null ;
		}
	}

}
