/*
 * Persistent singleton that shares text and a picture through SocialConnector's native share sheet
 * and opens review and mail links. Each share entry point checks and clears SNSshareFlg so only
 * one share runs at a time. IE_SettingPicPath then either captures a screenshot or copies a
 * packaged picture into persistentDataPath. SNS_Share appends store links and hashtags, shares
 * only when file_Check confirms the picture, and sets SNSshareFlg again. SS_Mode and file_Check
 * are instance fields carried between these steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// GameSNSSharingSystemの使い方
/// </summary>
public class SocialManager : MonoBehaviour
{
	public string Android_URL;
	public string iOS_URL;
	public string email;
	public List<string> HashTag;
	public List<string> PushText;
	public List<string> PicturePath;
	private string MainPath = "SocialConnectorTexture/";
	[HideInInspector]
	public bool SNSshareFlg=true;
	private bool SS_Mode;
	private bool file_Check;
	/// <summary>
	/// Each list starts with one empty entry, so index 0, used by the Default calls, exists before
	/// any Inspector data.
	/// </summary>
	public SocialManager(){
		this.email = string.Empty;
		List<string> list = new List<string>();
		list.Add(string.Empty);
		this.HashTag = list;
		list = new List<string>();
		list.Add(string.Empty);
		this.PushText = list;
		list = new List<string>();
		list.Add(string.Empty);
		this.PicturePath = list;
	}
	#region Singleton
	private static SocialManager myInstance;
	public static SocialManager Instance
	{
		get { return myInstance; }
	}
	#endregion
	private void Awake()
	{
		#region Singleton
		// The first instance survives scene loads; any later copy destroys its own GameObject.
		if (myInstance == null)
		{
			myInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
		#endregion
		//Sets Callback for SNS   
		SocialConnector.Callback += delegate(bool completed, SocialConnector.ActivityType activityType, string stringActivityType)  
		{       
			Debug.LogFormat("SocialConnector.Callback activityType={0}, completed={1}", activityType, completed);   
		};
	}
	/// <summary>
	/// Opens only the Android link, whatever the platform.
	/// </summary>
	public void call_ReviewURL(){
		Application.OpenURL(this.Android_URL); 
	}
	public void call_SNS_Default() { call_SNS(0, string.Empty); }
	/// <summary>
	/// The screenshot variants are coroutines, so callers outside this class must start them with
	/// StartCoroutine; calling them directly runs nothing.
	/// </summary>
	public void call_SNS_SS_Default() {StartCoroutine (call_SNS_SS (0,string.Empty));}
	public void call_SNS(int m_Index ,string m_AddText) {
		if (SNSshareFlg == false) {
			return;
		}
		// Cleared here and set again at the end of SNS_Share or on a load error, so taps during a
		// share are ignored.
		SNSshareFlg = false;
		string PushText = this.PushText [m_Index]+ m_AddText;
		// This path is never empty because MainPath is prefixed, so call_SNS always takes the
		// packaged-picture branch.
		string PicturePath = MainPath + this.PicturePath [m_Index];
		StartCoroutine (IE_SettingPicPath (PushText, PicturePath));
	}
	public IEnumerator call_SNS_SS(int m_Index,string m_AddText){
		if (SNSshareFlg == false) {
			yield break;
		}
		SNSshareFlg = false;
		//プッシュ通知文を取得
		string stPushText = PushText[m_Index] + m_AddText;
		yield return StartCoroutine (IE_SettingPicPath (stPushText,string.Empty));
	}
	public IEnumerator call_SNS_SS_FreeTxt(int m_Index,string m_AddText){
		if (SNSshareFlg == false) {
			yield break;
		}
		SNSshareFlg = false;
		//プッシュ通知文を取得
		string stPushText = m_AddText;
		DebugLogger.Log("stPushText :: " + stPushText);
		yield return StartCoroutine (IE_SettingPicPath (stPushText,string.Empty));
	}

	private IEnumerator IE_SettingPicPath(string m_stPushText,string m_stPicPath=""){

		//AndroidとiosのURLをテキストに付随させる
		int OS_Type=0;
		// Type 3 makes SNS_Share append both store links.
		OS_Type=3;
		file_Check = false;
		if (string.Empty == m_stPicPath) {
			//スクリーンショット画像を一時パスで保存し、パスを取得
			SS_Mode = true;

			string StrSSFileName = "PicSNSimg.png";

			// Waits until the frame has been rendered so the capture shows it.
			yield return new WaitForEndOfFrame();
			//ScreenShot功保存(Undroid上だと保存出来ない)
			// The capture goes to persistentDataPath under a fixed name. The previous share's
			// picture is removed first, so only this capture can be shared.
			m_stPicPath = Application.persistentDataPath + "/" + StrSSFileName;
			System.IO.File.Delete (m_stPicPath);
			Application.CaptureScreenshot (StrSSFileName,1);
			yield return new WaitForEndOfFrame();

			// The capture may be written after this frame, so the share waits up to 10 seconds
			// for the file and goes ahead only if it is there.
			yield return null;
			float fCaptureTime = Time.time;
			while (!System.IO.File.Exists (m_stPicPath) && Time.time - fCaptureTime < 10f) {
				yield return null;
			}
			file_Check = System.IO.File.Exists (m_stPicPath);
		}else{
			//SNSで共有する画像名を指定し、パスを取得
			string Path="file://"+Application.dataPath+"/StreamingAssets/" + m_stPicPath;
			// The jar:file URL reads m_stPicPath from the assets folder inside the Android
			// package, where StreamingAssets files are stored.
			Path="jar:file://"+Application.dataPath+"!/assets/"+m_stPicPath;
			using (WWW www = new WWW(Path))
			{
				yield return StartCoroutine(WWW_TimeOutCheck(www,10f));
				// SNS_Share is skipped on this path, so the share flag has to be restored here.
				if (www.error != null)
				{
					Debug.Log("DEBUG www.error"+www.error);
					SNSshareFlg = true;
					yield break;
				}
				// After a timeout isDone is false, so file_Check stays false and SNS_Share shares
				// nothing but still restores the flag.
				if (www.isDone){
					// For example, SocialConnectorTexture/a.jpg is saved as PicSNSimg.jpg under
					// persistentDataPath.
					m_stPicPath = Application.persistentDataPath+ "/" + "PicSNSimg" + System.IO.Path.GetExtension(Path);
					System.IO.File.WriteAllBytes( m_stPicPath, www.bytes );
					file_Check = true;
					yield return null;
				}
			}
		}
		SNS_Share (OS_Type, m_stPushText, m_stPicPath);
	}
	/// <summary>
	/// Returns once the request is done or the timeout passes, plus one extra frame; it does not
	/// cancel the request, so the caller checks isDone.
	/// </summary>
	private IEnumerator WWW_TimeOutCheck(WWW www, float timeout)
	{
		float requestTime = Time.time;
		while (false == www.isDone)
		{
			if (Time.time - requestTime < timeout){
				yield return null;
			}else {
				Debug.Log("WWW_TimeOutCheck TimeOut");
				break;
			}
		}
		yield return null;
	}
	private	void SNS_Share(int m_OSType ,string m_Text,string m_picPath){
		//プッシュ通知の文章を作成
		if (m_OSType == 1) {
			m_Text += "\t [Android]" + Android_URL;
		} else if (m_OSType == 2) {
			m_Text += "\t  [iOS]" + iOS_URL;
		} else if (m_OSType == 3) {
			m_Text += "\t [Android]" + Android_URL;
			// The iOS link is added only when set, e.g. "msg\t [Android]A [iOS]B".
			if (0 < iOS_URL.Length){m_Text += " [iOS]" + iOS_URL;}
		}

		if (0 < HashTag.Count) {
			m_Text += " ";
		}
		// Each tag is followed by a space, so ["#a","#b"] adds " #a #b "; an empty entry still
		// adds a space.
		foreach (string tag in HashTag) {
			m_Text += tag + " ";
		}
		if (SS_Mode == true) {
			SS_Mode = false;
		}
		// Without a confirmed picture no share sheet opens, but the flag below is still restored.
		if (file_Check == true) {
			//ネイティブのシェア機能にメッセージと画像を渡す
			SocialConnector.Share(m_Text,null,m_picPath);
		}
		SNSshareFlg = true;
	}

	public void Call_Mall(){
		string OS = "Android";
		string subject = "[問い合わせ:"+Application.productName+" ["+Application.version+"] ("+OS+")]";
		string body ="";
		// Opens the mail client addressed to email, with the product name, version and a fixed
		// Android label in the subject and an empty body.
		Application.OpenURL("mailto:" + email + "?subject=" + subject+  "&body=" + body);
	}

}
