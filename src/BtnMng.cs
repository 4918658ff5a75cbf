/*
 * Forwards a click to the method named strFuncName on a target GameObject chosen by BtnTarget,
 * using SendMessage. It passes strArrArg as one string[] argument, or no argument when the array
 * is empty. Setting bWait delays the call by fWaitSecond, and tapOk blocks further clicks until
 * the call has been sent.
 */
using UnityEngine;
using System.Collections;
using MyLibrary;

public class BtnMng : MonoBehaviour
{
	public bool bWait = false;
	public MyDataType.EnumBtnTarget BtnTarget;

	public string strTOName = null;
	public string strFuncName = null;
	[SerializeField]
	private float fWaitSecond=0.5f;
	public string[] strArrArg = new string[0];

	public string strSEName = null;

    private GameObject goTarget = null;
	private bool tapOk = true;
	
	private void OnClick()
	{
		// The ad counter restarts on every click, even one that is then ignored.
		TimeManager.instance.startAdCount(0);

		if(string.Empty==strFuncName || !tapOk) return;

		switch(BtnTarget) {
		case MyDataType.EnumBtnTarget.Manager:
			goTarget = GameObject.FindGameObjectWithTag("Manager");
			break;
		case MyDataType.EnumBtnTarget.Chara:
			goTarget = GameObject.FindGameObjectWithTag("Chara");
			break;
		case MyDataType.EnumBtnTarget.MainPanel:
			goTarget = GameObject.FindGameObjectWithTag("MainPanel");
			break;
		case MyDataType.EnumBtnTarget.Other:
			// Other looks the target up by name, and GameObject.Find matches only active objects.
			goTarget = GameObject.Find(strTOName);
			break;
		case MyDataType.EnumBtnTarget.Self:
			goTarget = gameObject;
			break;
		case MyDataType.EnumBtnTarget.Parrent:
			goTarget = gameObject.transform.parent.gameObject;
			break;
		}
		// If no target is found, the click is dropped and tapOk stays true.
		if(null==goTarget) return;

		tapOk = false;
		if(strSEName!=string.Empty) {
			AudioController.Play(strSEName);
		}
		
		if(bWait) {
			StartCoroutine("scOnClick");
		} else {
			if(0<strArrArg.Length) {
				goTarget.SendMessage(strFuncName, strArrArg);
			} else {
				goTarget.SendMessage(strFuncName);
			}		
			tapOk = true;
		}
	}
	
	private IEnumerator scOnClick()
	{
		yield return new WaitForSeconds(fWaitSecond);
		if(0<strArrArg.Length) {
			goTarget.SendMessage(strFuncName, strArrArg);
		} else {
			goTarget.SendMessage(strFuncName);
		}		
		tapOk = true;
	}
}
