// Stand-in for NGUI (UI library): UIInput, UIAtlas, UIFont, UISpriteAnimation, UIAnchor, UICenterOnChild, UIDragObject, UICamera, UIButtonLongTapComponent, written from what the game's code calls; no input device.
using System;
using UnityEngine;

public class UIInput : MonoBehaviour { }

public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }

public class UIAnchor : MonoBehaviour { }

public class UIDragObject : MonoBehaviour { }

public class UISpriteAnimation : MonoBehaviour {
	public int framesPerSecond = 30;
	public string namePrefix = "";
}

public class UICenterOnChild : MonoBehaviour {
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	/// <summary>
	/// Only calls onCenter with the target's GameObject; unlike NGUI, which springs the scroll
	/// panel to bring the target to the centre, nothing moves here.
	/// </summary>
	public void CenterOn(Transform target) {
		if (onCenter != null) onCenter(target.gameObject);
	}
}

public class UICamera : MonoBehaviour {
	public static Vector2 lastTouchPosition;
	public static Camera currentCamera;
}

public class UIButtonLongTapComponent : MonoBehaviour {
	public float longTapTime = 0.5f;

	Action shortTapAction;
	Action longTapAction;
	bool longTapWhilePressed;
	bool pressed;
	bool longTapDone;
	float pressTime;

	public void SetButtonAction(Action shortTap, Action longTap, bool longTapWhilePressed) {
		shortTapAction = shortTap;
		longTapAction = longTap;
		this.longTapWhilePressed = longTapWhilePressed;
	}

	void OnPress(bool isDown) {
		if (isDown) {
			pressed = true;
			longTapDone = false;
			pressTime = Time.time;
			return;
		}
		if (!pressed) return;
		pressed = false;
		if (longTapDone) return;
		if (Time.time - pressTime >= longTapTime) longTapAction?.Invoke();
		else shortTapAction?.Invoke();
	}

	void Update() {
		if (pressed && longTapWhilePressed && !longTapDone && Time.time - pressTime >= longTapTime) {
			longTapDone = true;
			longTapAction?.Invoke();
		}
	}
}
