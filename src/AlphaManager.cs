/*
 * Fades a CanvasGroup's alpha from fromAlpha to toAlpha with an iTween value tween, and starts it
 * in Start when AutoPlay is set. iTween calls alphaOnUpdate at each step with the current value
 * and then calls FadeComplete, which can pass a message on to another object.
 */
using UnityEngine;

public class AlphaManager : MonoBehaviour {

	public bool AutoPlay;
	public float fromAlpha;
	public float toAlpha;
	public float fTime;
	public float fDelayTime;
	public GameObject OnCompleteTarget;

	public string completeFunctionName;

	public enum LoopType {
		none,
		loop,
		pingPong
	}

	public enum EaseType{
		easeInQuad ,
		easeOutQuad ,
		easeInOutQuad ,
		easeInCubic ,
		easeOutCubic ,
		easeInOutCubic ,
		easeInQuart ,
		easeOutQuart ,
		easeInOutQuart ,
		easeInQuint ,
		easeOutQuint ,
		easeInOutQuint ,
		easeInSine ,
		easeOutSine ,
		easeInOutSine ,
		easeInExpo ,
		easeOutExpo ,
		easeInOutExpo ,
		easeInCirc ,
		easeOutCirc ,
		easeInOutCirc ,
		linear ,
		spring ,
		easeInBounce ,
		easeOutBounce ,
		easeInOutBounce ,
		easeInBack ,
		easeOutBack ,
		easeInOutBack ,
		easeInElastic ,
		easeOutElastic ,
		easeInOutElastic ,
		punch 
	}

	public  iTween.EaseType easeType;
	public LoopType loopType;

	public CanvasGroup cgComponent;

	// Use this for initialization
	void Start () {

		if (AutoPlay) {
			playAlpha ();
		}
	}


	/// <summary>
	/// The enum values are passed as strings, so they must match iTween's loop and ease names. The
	/// two callbacks are looked up by name on this GameObject.
	/// </summary>
	private void playAlpha(){
		iTween.ValueTo(this.gameObject, iTween.Hash("from",fromAlpha
			,"to",toAlpha
			,"time", fTime
			,"delay", fDelayTime
			,"loopType" , loopType.ToString()
			,"easetype" , easeType.ToString()
			,"onupdate", "alphaOnUpdate"
			,"oncomplete", "FadeComplete"
			)
		);
	}

	void alphaOnUpdate(float fade){
		cgComponent.alpha = fade;
	}

	void FadeComplete(){
		// When completeFunctionName is empty, no message is sent. Otherwise OnCompleteTarget must
		// be assigned.
		if (completeFunctionName != string.Empty) {
			OnCompleteTarget.SendMessage (completeFunctionName);
		}
	}

}
