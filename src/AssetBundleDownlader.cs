/*
 * Downloads the asset bundles named in assetBundleInfoList from assetBundleUrl and loads assets
 * out of them. The public getAssetBundle coroutine first fetches Version.txt and compares it with
 * the version saved in PlayerPrefs. It then downloads each bundle in list order into
 * assetBundleCache, so cache slot i holds the bundle for list entry i. Lookup methods take either
 * that slot index or a bundle name, and a name is turned into a slot by scanning the list. Callers
 * can poll the progress, success and download flags while the coroutine runs, and every bundle is
 * unloaded when the component is destroyed.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


public class AssetBundleDownlader : MonoBehaviour
{

	// --------- 내부 클래스 ----------
	[System.Serializable]
	public class assetBundleInfo{
		public string assetBundleName;
	}

	// --------- 리스트 ---------
	public List<assetBundleInfo> assetBundleInfoList = new List<assetBundleInfo>();


	// 어셋 번들 주소
	public string assetBundleUrl = string.Empty;

	// 버젼
	private int version = 1;

	// 디버그
	public bool isDebug = false;

	// 어셋 번들 셋
	private UnityEngine.AssetBundle[] assetBundleCache;

	// 다운로드 횟수
	private int dlNum = 0;

	// 지금 돌고 있는지
	private bool bNowDL = false;

	// 다운로드 성공했는지
	private bool bDLSuccessFlg = false;


	// 텍스트 파일을 불러온다
	private TextAsset LoadTextAsset;
	// 텍스트 데이터 셋
	private string[ , ] sLoadText;


	//에러메세지
	private string errMsg = "サーバーと通信ができませんでした。アプリを再起動して、再度お試しください。";

	// 패치중인지 확인하는 플래그
	private bool bDLFlg = false;

	// 다운로드 관련 wwwVer
	private WWW wwwVer = null;
	// 로드 진행상황
	private float fLoadProgress = 0f;




	public int getAssetBundleNum(){
		return assetBundleInfoList.Count;
	}

	public IEnumerator getAssetBundle()
	{

		// 리로드 타임 체크
		float startTime = 0f;
		if (isDebug) {
			startTime = Time.realtimeSinceStartup;
		}


		// The cache is sized to the list before any request so that each downloaded bundle can be
		// stored at slot dlNum.
		assetBundleCache = new UnityEngine.AssetBundle[assetBundleInfoList.Count ];
		wwwVer = new WWW(assetBundleUrl + "/Version.txt");
		// Waits at most 5 seconds for Version.txt. If that time runs out, the request is still
		// unfinished, and the check below treats it the same as an error.
		yield return StartCoroutine(ResponceCheckForTimeOutWWW(wwwVer, 5f));
		if( !wwwVer.isDone || wwwVer.error != null ) {
			Debug.Log(wwwVer.error);
			version = 0;

			DialogManager.Instance.ShowSubmitDialog(errMsg,
				(bool result) => { Debug.Log(wwwVer.error); }
			);
			// After the dialog is shown, the app waits 3 seconds and quits, and no bundle is
			// downloaded.
			yield return new WaitForSeconds(3.0f);
			Application.Quit();
			yield break;

		}



		// version 딸려온 숫자와 현재 버젼 체크
		version = int.Parse (wwwVer.text);
		// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run any server version
		// above 0 counts as newer. A newer version clears the whole cache, so every bundle
		// downloads again, and bDLFlg marks that a patch is running.
		if (PlayerPrefs.GetInt ("version") < version) {
			Caching.CleanCache ();
			bDLFlg  = true;
		}

		// Bundles are fetched one at a time in list order. Each nested coroutine finishes before
		// the next one starts, which keeps dlNum equal to the list index.
		foreach ( assetBundleInfo abInfo in assetBundleInfoList){
			yield return StartCoroutine(getAssetBundle(abInfo.assetBundleName, version));
		}


		// The success flag and the saved version are written only after every bundle has loaded,
		// because both failure paths quit before reaching this point.
		bDLSuccessFlg = true;
		PlayerPrefs.SetInt ("version", version);


		if (isDebug) { //デバッグモードが有効な場合
			float t = Time.realtimeSinceStartup - startTime;
			Debug.Log(" loaded successfully in " + t + " seconds");
		}
	}

	/// <summary>
	/// Loads one bundle from the Android folder. Unity's cache is used when the same URL and
	/// version were stored before, and the result goes into the next cache slot.
	/// </summary>
	private IEnumerator getAssetBundle (string getAssetBundleName, int version) {

		string url = string.Empty;
		url = assetBundleUrl + "/Android/" + getAssetBundleName;

		if(isDebug){ //デバッグモードが有効な場合
			Debug.Log("url :: " + url);
		}

		WWW www = WWW.LoadFromCacheOrDownload (url,version); //指定したバージョンのアセットバンドルをダウンロードする（すでにダウンロード済みならキャッシュを読み込む）
		// While the bundle loads, progress from 0 to 1 is stored every frame for getLoadProgress,
		// and bNowDL is held true.
		while (!www.isDone) { //ロード中かどうか
			fLoadProgress = www.progress;
			bNowDL = true;
			yield return null;
		}

		//エラーメッセージ表示
		if (!string.IsNullOrEmpty(www.error)) {

			Debug.Log(www.error);
			DialogManager.Instance.ShowSubmitDialog(errMsg,
				(bool result) => { Debug.Log("submited!"); }
			);
			yield return new WaitForSeconds(3.0f);
			Application.Quit();
			yield break;
		}

		bNowDL = false;
		// dlNum is both the slot to fill and the number of bundles finished, and it only advances
		// on success.
		assetBundleCache [dlNum] = www.assetBundle;
		dlNum++;
		www.Dispose(); // WWWオブジェクト破棄

		// bDLFlg is cleared after each bundle that loads, so it becomes false once the first
		// bundle is done.
		bDLFlg = false;
	}


	// 배열 순서 찾기
	public int getAssetBundleIndex (string fileName)
	{

		string[] prefabName;
		// Counts positions across the asset-name lists of all bundles, so the result is not a
		// bundle index. For example, if bundle 0 has 3 names and the match is the second name in
		// bundle 1, the result is 4.
		int tmp = 0;

		// 어셋 번들 num 수치만큼 루프
		for (int i = 0; i < assetBundleCache.Length; i++) {

			// 어셋 번들에 껴있는 파일들의 이름을 가져오기
			prefabName = assetBundleCache [i].GetAllAssetNames ();

			// 껴있는 파일 이름 수치 만큼
			for (int j = 0; j < prefabName.Length; j++) {

				// 넘어온 파일명과 비교해서 같으면 반환
				if (fileName == prefabName [j]) {
					return tmp;
				}
				tmp++;
			}
		}
		// 9999 means that no asset in any bundle has exactly this name.
		return 9999;
	}

	// 로드 진행도를 반환
	public float getLoadProgress(){
		return fLoadProgress;
	}

	// 다운로드 성공여부를 판단
	public bool getSuccessFlg(){
		return bDLSuccessFlg;
	}

	public bool getNowDLFlg(){
		return bNowDL;
	}

	public int getDLNum(){
		return dlNum;
	}

	/// <summary>
	/// Yields once per frame until the request finishes or fTimeOut seconds of Time.time have
	/// passed, whichever comes first. The request is not cancelled, so the caller has to check
	/// isDone afterwards.
	/// </summary>
	private IEnumerator ResponceCheckForTimeOutWWW(WWW www, float fTimeOut)
	{

		float fRequestTime = Time.time; // 현재 시간을 알려줌

		while (!www.isDone) {
			// 请求中
			if( Time.time - fRequestTime < fTimeOut ) {
				yield return null;
				// 请求时间超时
			} else {
				break;
			}
		}	// 请求时间超时 or 得到响应
		// One more frame is yielded in either case before control returns to the caller.
		yield return null;
	}

	/// <summary>
	/// UIAtlasリソース取得
	/// </summary>
	/// <returns>UIAtlasリソース</returns>
	/// <param name="index">アセットバンドルのindex</param>
	/// <param name="key">リソース名</param>
	public UIAtlas getABUIAtlas(int index, string key)
	{
		GameObject obj = assetBundleCache[index].LoadAsset<GameObject>(key);
		return obj.GetComponent<UIAtlas>();
	}

	/// <summary>
	/// UIAtlasリソース取得
	/// </summary>
	/// <returns>UIAtlasリソース</returns>
	/// <param name="index">アセットバンドルローカルパス</param>
	/// <param name="key">リソース名</param>
	public UIAtlas getABUIAtlas(string assetBundleName, string key)
	{
		// The name is matched against assetBundleInfoList. If nothing matches, Index stays 0 and
		// slot 0 is searched, and the other name-based lookups below work the same way.
		int Index =0;
		for (int i = 0; i < assetBundleInfoList.Count; i++) {
			if (assetBundleName == assetBundleInfoList [i].assetBundleName) {
				Index = i;
				break;
			}
		}

		return assetBundleCache[Index].LoadAsset<GameObject>(key).GetComponent<UIAtlas>();
	}

	/// <summary>
	/// UIAtlasリソース群取得
	/// </summary>
	public UIAtlas[] getABUIAtlasArr(int index)
	{
		string[] assetNames = assetBundleCache[index].GetAllAssetNames();

		int cnt = 0;
		UIAtlas[] uiAtlases = new UIAtlas[assetNames.Length];
		for (int i = 0; i < uiAtlases.Length; i++)
		{
			// Only names that contain ".prefab" are loaded. Their atlases are packed at the front
			// of the array in name order.
			if (assetNames[i].Contains(".prefab"))
			{
				GameObject obj = assetBundleCache[index].LoadAsset<GameObject>(assetNames[i]);
				uiAtlases[cnt] = obj.GetComponent<UIAtlas>();
				cnt++;
			}
		}

		// The array is trimmed to the number of prefabs found. For example, 5 asset names with 3
		// prefabs give an array of 3.
		if (uiAtlases.Length > cnt)
		{
			System.Array.Resize(ref uiAtlases, cnt);
		}

		return uiAtlases;
	}

	/// <summary>
	/// UIFontリソース取得
	/// </summary>
	/// <returns>UIFontはリソース</returns>
	/// <param name="index">アセットバンドルのindex</param>
	/// <param name="key">リソース名</param>
	public UIFont getABUIFont(int index, string key)
	{
		GameObject obj = assetBundleCache[index].LoadAsset<GameObject>(key);
		return obj.GetComponent<UIFont>();
	}	

	/// <summary>
	/// UIFontはリソース取得
	/// </summary>
	/// <returns>UIFontはリソース</returns>
	/// <param name="index">アセットバンドルローカルパス</param>
	/// <param name="key">リソース名</param>
	public UIFont getABUIFont(string assetBundleName, string key)
	{

		int Index =0;
		for (int i = 0; i < assetBundleInfoList.Count; i++) {
			if (assetBundleName == assetBundleInfoList [i].assetBundleName) {
				Index = i;
				break;
			}
		}

		return assetBundleCache[Index].LoadAsset<GameObject>(key).GetComponent<UIFont>();
	}	 



	/// <summary>
	/// 指定した型のアセットを取得する
	/// </summary>
	/// <returns>指定した型のアセット</returns>
	/// <param name="index">アセットバンドルのindex</param>
	/// <param name="key">キー</param>
	public T getABAsset<T>(int index, string key) where T : UnityEngine.Object
	{
		return assetBundleCache[index].LoadAsset<T>(key);
	}	

	/// <summary>
	/// 指定した型のアセットを取得する
	/// </summary>
	/// <returns>指定した型のアセット</returns>
	/// <param name="index">アセットバンドルローカルパス</param>
	/// <param name="key">キー</param>
	public T getABAsset<T>(string assetBundleName, string key) where T : UnityEngine.Object
	{
		int index =0;		
		for (int i = 0; i < assetBundleInfoList.Count; i++) {
			if (assetBundleName == assetBundleInfoList [i].assetBundleName) {
				index = i;
				break;
			}
		}


		return assetBundleCache[index].LoadAsset<T>(key);
	}	



	/// <summary>
	/// 指定した型のアセット群を取得する
	/// </summary>
	/// <returns>指定した型のアセット群</returns>
	/// <param name="index">アセットバンドルのindex</param>
	public T[] getABAssetArr<T>(int index) where T : UnityEngine.Object
	{
		return assetBundleCache[index].LoadAllAssets<T>();
	}

	/// <summary>
	/// 指定した型のアセット群を取得する
	/// </summary>
	/// <returns>指定した型のアセット群</returns>
	/// <param name="index">アセットバンドルのローカルパス</param>
	public T[] getABAssetArr<T>(string assetBundleName) where T : UnityEngine.Object
	{
		int index=0;
		for (int i = 0; i < assetBundleInfoList.Count; i++) {
			
			if (assetBundleName == assetBundleInfoList [i].assetBundleName) {
				index = i;
				break;	
			}
		}


		return assetBundleCache[index].LoadAllAssets<T>();
	}

	/// <summary>
	/// 指定した型のアセット群を取得する(Resources.Load化する場合は、B1に移行が必要又は辞書型　List key別では取れない　クエスト情報とかはディクショナリで取れる)
	/// </summary>
	/// <returns>指定した型のアセット群</returns>
	/// <param name="index">アセットバンドルローカルパス</param>
	public Dictionary<string,T> getABAssetDict<T>(string assetBundleName) where T : UnityEngine.Object
	{
		// Unlike the other name lookups, a name that matches no list entry returns an empty
		// dictionary instead of falling back to slot 0.
		Dictionary<string, T> dict = new Dictionary<string, T> ();

		int index=0;
		for (int i = 0; i < assetBundleInfoList.Count; i++) {

			if (assetBundleName == assetBundleInfoList [i].assetBundleName) {
				index = i;

				T[] obj = assetBundleCache[index].LoadAllAssets<T>();
				for (int j=0; j<obj.Length; j++)
				{  
					// Keys are asset names, so two assets of type T with the same name make Add
					// throw.
					dict.Add(obj[j].name,obj[j]);
				}
				break;	
			}
		}

		return dict;
	}



	// DLフラグを返す
	public bool getDLFlg(){
		return bDLFlg;
	}


	// 메모리 릴리즈
	public void memoryRelease() {
		// There is nothing to unload until getAssetBundle has created the cache.
		if (assetBundleCache == null) {
			return;
		}

		for (int i=0; i < assetBundleCache.Length; i++) {
			// The bool cast uses UnityEngine.Object's existence check, so slots that are empty or
			// already destroyed are skipped. Unload(false) frees the bundle but keeps the assets
			// already loaded from it.
			if ((bool)assetBundleCache[i]) {
				assetBundleCache[i].Unload (false);
			}
		}
	}

	// 메모리 릴리즈 index별
	public void memoryRelease(int index) {
		if ((bool)assetBundleCache[index]) {
			assetBundleCache[index].Unload (false);
		}
	}

	/// <summary>
	/// Unloads every cached bundle when this component is destroyed.
	/// </summary>
	void OnDestroy() {
		memoryRelease ();
	}

}
