/*
 * Drives the account data-carryover screens: an info notice, a password-registration form and a
 * carryover-input form, each built from a Resources prefab under gcGame.goPanel6 while this object
 * shrinks out of view. A Connecting overlay covers each SyncExecMng request. registData saves a
 * password and then shows the short ID and password. loadData pulls remote data with the ID,
 * password and NTP date, and adjusts some user values when the data came from another platform.
 * isSync stops a second request from starting while one is running. Nothing in this file calls the
 * private handlers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class InheritingManager : MonoBehaviour {
	private GameMainManager gcGame;
	private NtpTimeManager gcNT;
	private GameObject goForm;
	private GameObject goConnecting;
	private GameObject goConfirm;
	private GameObject goOverlay;
	private GameObject goID;
	private UILabel uilID;
	private UIInput uIInputD;
	private GameObject goPasswd;
	private UILabel uilPasswd;
	private GameObject goPasswdConfirm;
	private UILabel uilPasswdConfirm;
	private GameObject goPasswdFrom;
	private GameObject goPasswdResult;
	private GameObject goInheritingForm;
	private BtnMng bmClose;
	private GameObject goNoInheriting;
	/// <summary>
	/// True while a registData or loadData request is in flight; each exit path clears it, so later
	/// taps are not blocked.
	/// </summary>
	private bool isSync;
	
	private string successMsg = "データの引継ぎに成功しました！";
	
	/// <summary>
	/// Both components come from the one object tagged "Manager"; Awake runs before any coroutine
	/// here, so gcGame is set when the forms open.
	/// </summary>
	void Awake () {
		gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
		gcNT = GameObject.FindGameObjectWithTag("Manager").GetComponent<NtpTimeManager>();
	}
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// "1" shows the notice and shrinks this object to zero over 0.2s. Any other value reverses
	/// that and waits 0.3s, longer than the 0.2s tween, so the notice is destroyed only after its
	/// shrink has played.
	/// </summary>
	public IEnumerator showList(string[] strArg) {
		if(strArg[0] == "1"){
			goNoInheriting = MyLibrary.MyMethod.setInstantiate ("Common/NoInheriting");
			MyLibrary.MyMethod.setParrent (ref goNoInheriting, ref gcGame.goPanel6, Vector3.one, Vector3.zero, "Under");
			iTween.ScaleTo(gameObject, iTween.Hash("x",0,"y",0,"easeType","linear","isLocal",true, "time", 0.2f));
		}
		else{
			iTween.ScaleTo(gameObject, iTween.Hash("x",1,"y",1,"easeType","linear","isLocal",true, "time", 0.2f));
			iTween.ScaleTo(goNoInheriting, iTween.Hash("x",0,"y",0,"easeType","linear","isLocal",true, "time", 0.2f));
			yield return new WaitForSeconds(0.3f);
			Destroy(goNoInheriting);
			goNoInheriting = null;
		}
	}
	
	/// <summary>
	/// Arguments: [0] "1" opens and anything else closes; [1] "1" picks the password-registration
	/// prefab and any other value the carryover prefab. Both prefabs have ID and Passwd children
	/// but at different paths, and only the password form has PasswdConfirm, the result panel and
	/// the Close button.
	/// </summary>
	public IEnumerator controlForm(string[] strArg) {
		if(strArg[0] == "1"){
			// An existing form ends the call, so repeated taps never stack a second form.
			if(goForm){
				yield break;
			}
			else{
				if(strArg[1] == "1"){
					goForm = MyLibrary.MyMethod.setInstantiate ("Common/PasswdForm");
					goPasswdFrom = goForm.transform.FindChild("FormMass").gameObject;
					goPasswdResult = goForm.transform.FindChild("ResultMass").gameObject;
					goID = goForm.transform.FindChild("FormMass/ID").gameObject;
					goPasswd = goForm.transform.FindChild("FormMass/Passwd").gameObject;
					goInheritingForm = goForm.transform.FindChild("InheritingForm").gameObject;
					bmClose = goForm.transform.FindChild("Close").gameObject.GetComponent<BtnMng>();
				}
				else{
					goForm = MyLibrary.MyMethod.setInstantiate ("Common/InheritingForm");
					goID = goForm.transform.FindChild("ID").gameObject;
					goPasswd = goForm.transform.FindChild("Passwd").gameObject;
					goConfirm = goForm.transform.FindChild("Confirm").gameObject;
					goOverlay = goForm.transform.FindChild("Overlay").gameObject;
				}
				MyLibrary.MyMethod.setParrent (ref goForm, ref gcGame.goPanel6, Vector3.one, Vector3.zero, "Under");
				goForm.name = "Form";
				uilID = goID.GetComponent<UILabel>();
				uIInputD = goID.GetComponent<UIInput>();
				// When an ID already exists, its short form is prefilled and shown.
				if(SyncExecMng.instance.haveID()){
					uilID.text = SyncExecMng.instance.getShortID();
					goID.SetActive(true);
				}
				uilPasswd = goPasswd.GetComponent<UILabel>();
				if(strArg[1] == "1"){
					goPasswdConfirm = goForm.transform.FindChild("FormMass/PasswdConfirm").gameObject;
					uilPasswdConfirm = goPasswdConfirm.GetComponent<UILabel>();
				}
				iTween.ScaleTo(gameObject, iTween.Hash("x",0,"y",0,"easeType","linear","isLocal",true, "time", 0.2f));
				yield return new WaitForSeconds(0.7f);
			}
		}
		else{
			iTween.ScaleTo(goForm, iTween.Hash("x",0,"y",0,"easeType","linear","isLocal",true, "time", 0.2f));
			// In OpScene this object is not scaled back up; OpManager.controlInheriting("0") is
			// called after the form is destroyed instead.
			if(SceneManager.GetActiveScene().name != "OpScene"){
				iTween.ScaleTo(gameObject, iTween.Hash("x",1,"y",1,"easeType","linear","isLocal",true, "time", 0.2f));
			}
			yield return new WaitForSeconds(0.3f);
			goPasswd = null;
			uilID.text = string.Empty;
			uilPasswd.text = string.Empty;
			if(goPasswdConfirm){
				goPasswdConfirm = null;
				uilPasswdConfirm.text = string.Empty;
			}
			Destroy(goForm);
			goForm = null;
			if(SceneManager.GetActiveScene().name == "OpScene"){
				GameObject.FindGameObjectWithTag("Manager").GetComponent<OpManager>().controlInheriting(new string[]{"0"});
			}
			// Frees the prefab assets loaded through Resources now that their instance is gone.
			Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// Close-button handler set by registData after a successful save: it calls
	/// gcGame.controlDataInheritingMain("0"), swaps the result panel for the carryover section, and
	/// hides Close.
	/// </summary>
	public void callInheritingBtn(){
		gcGame.controlDataInheritingMain(new string[]{"0"});
		goPasswdResult.SetActive(false);
		goInheritingForm.SetActive(true);
		bmClose.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// "1" creates the Connecting overlay and any other value destroys it; every SyncExecMng call
	/// below is wrapped in a create/destroy pair.
	/// </summary>
	public void controlConnecting(string[] strArg) {
		if(strArg[0] == "1"){
			goConnecting = MyLibrary.MyMethod.setInstantiate ("Common/Connecting");
			MyLibrary.MyMethod.setParrent(ref goConnecting, ref gcGame.goPanel6, Vector3.one, Vector3.zero, "Under");
		}
		else{
			Destroy(goConnecting);
			goConnecting = null;
			Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// Points Close back at controlForm("0"), hides the form, and starts gcGame's coroutine named
	/// "goSync" by string on gcGame.
	/// </summary>
	public void goSync(){
		bmClose.strFuncName = "controlForm";
		bmClose.strArrArg = new string[]{"0"};
		goForm.SetActive(false);
		goInheritingForm.SetActive(false);
		gcGame.StartCoroutine("goSync");
	}
	
	/// <summary>
	/// Turns SyncExecMng's error code into a user message, for example 3 for the 6-to-10-character
	/// password rule. Codes not listed, including 0, give an empty string.
	/// </summary>
	private string getErrMsg() {
		string returnMsg = string.Empty;
		switch(SyncExecMng.instance.getErrCode()){
		case 1:
			returnMsg = "通信がタイムアウトしました。\r\nしばらく経ってから再度お試しください。";
			break;
		case 2:
			returnMsg = "パスワードが間違っています。";
			break;
		case 3:
			returnMsg = "パスワードは6文字以上10文字以内で設定してください。";
			break;
		case 4:
			returnMsg = "確認用パスワードが一致しません。";
			break;
		case 5:
			returnMsg = "パスワードは半角英数字で入力してください。";
			break;
		case 20:
			returnMsg = "IDかパスワードが未入力です。";
			break;
		case 21:
			returnMsg = "引き継ぐデータがありません。";
			break;
		case 60:
			returnMsg = "入力されたIDは存在しません。";
			break;
		case 70:
			returnMsg = "ネットワークに接続してください。";
			break;
		case 80:
			returnMsg = "1日の引き継ぎ入力最大回数に達しました。明日お試しください。";
			break;
		}
		return returnMsg;
	}
	
	private IEnumerator registData() {
		if(isSync){
			yield break;
		}
		controlConnecting(new string[]{"1"});
		isSync = true;
		// Sends the password and its confirmation; SyncExecMng's error code and save flag are read
		// afterwards.
		yield return SyncExecMng.instance.registData(uilPasswd.text, uilPasswdConfirm.text);
		controlConnecting(new string[]{"0"});
		if(SyncExecMng.instance.getErrCode() != 0){
			Debug.Log("registData error ::: " + SyncExecMng.instance.getErrCode());
			gcGame.changeCommonText(getErrMsg(), false);
			isSync = false;
			yield break;
		}
		// On success Close is rewired to callInheritingBtn with one empty argument, so closing now
		// leads to the carryover section.
		if(SyncExecMng.instance.getSaveSuccess()){
			gcGame.changeCommonText("パスワードを保存しました！", false);
			goPasswdFrom.SetActive(false);
			goPasswdResult.SetActive(true);
			goPasswdResult.transform.FindChild("IDMass/ID").gameObject.GetComponent<UILabel>().text = SyncExecMng.instance.getShortID();
			goPasswdResult.transform.FindChild("PasswdMass/Passwd").gameObject.GetComponent<UILabel>().text = SyncExecMng.instance.getPasswd();
			goForm.transform.FindChild("Title/Description").gameObject.SetActive(false);
			bmClose.strArrArg = new string[]{string.Empty};
			bmClose.strFuncName = "callInheritingBtn";
		}
		else{
			gcGame.changeCommonText(getErrMsg(), true);
		}
		isSync = false;
	}
	
	private void loadDataConfirm() {
		// An empty ID or password shows the same text as error 20 and does not open the confirm
		// dialog.
		if(uilID.text.Length <= 0 || uilPasswd.text.Length <= 0){
			gcGame.changeCommonText("IDかパスワードが未入力です。", false);
			return;
		}
		goOverlay.SetActive(true);
		goConfirm.SetActive(true);
	}
	
	private void hideConfirm() {
		goConfirm.SetActive(false);
		goOverlay.SetActive(false);
	}

	private IEnumerator loadData() {
		if(isSync){
			yield break;
		}
		hideConfirm ();
		controlConnecting(new string[]{"1"});
		isSync = true;
		// The NTP date from gcNT is passed with the ID and password.
		yield return StartCoroutine(SyncExecMng.instance.loadData(uilID.text, uilPasswd.text, gcNT.Date));
		controlConnecting(new string[]{"0"});
		if(SyncExecMng.instance.getErrCode() != 0){
			// On any error the loaded data is rolled back before the message is shown.
			SyncExecMng.instance.rollBackData();
			Debug.Log("loadData error ::: " + SyncExecMng.instance.getErrCode());
			gcGame.changeCommonText(getErrMsg(), false);
			isSync = false;
			yield break;
		}
		string osName = string.Empty;
		if(Application.platform == RuntimePlatform.Android){
			osName = "Android";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer){
			osName = "iOS";
		}
		else if(Application.platform == RuntimePlatform.WindowsEditor){
			osName = "Windows";
		}
		else{
			osName = "Other";
		}
		// When the stored OldOS differs from this platform, iTollMoney and iLifeRecNum go to 0,
		// returnExpansion runs, and iEventLife is capped at 3: 5 becomes 3 and 2 stays 2. This
		// step runs whenever the error code is 0, before getLoadSuccess is checked.
		if(SyncExecMng.instance.getDataString("OldOS",string.Empty) != osName){
			UserDataManager.Data.updateUserData("iTollMoney", "0");
			UserDataManager.Data.returnExpansion();
			UserDataManager.Data.updateUserData("iLifeRecNum", "0");
			if(UserDataManager.Data.getUserData("iEventLife") > 3){
				UserDataManager.Data.updateUserData("iEventLife", "3");
			}
		}
		PlayerPrefs.DeleteKey("version");
		if(SyncExecMng.instance.getLoadSuccess()){
			gcGame.changeCommonText(successMsg, true);
			// The form is destroyed after 2s while goForm is cleared at once, and moveMainScene is
			// invoked after the same 2s, so the scene changes as the form goes.
			Destroy(goForm, 2.0f);
			goForm = null;
			Invoke("moveMainScene", 2.0f);
		}
		else{
			gcGame.changeCommonText(getErrMsg(), false);
		}
		isSync = false;
	}
	
	/// <summary>
	/// Called by name through Invoke; it runs gcGame.MoveScene as a coroutine on this object.
	/// </summary>
	private void moveMainScene() {
		StartCoroutine(gcGame.MoveScene(new string[]{"MainScene"}));
	}
}
