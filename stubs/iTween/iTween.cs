// Stand-in for iTween (tweening library): MoveTo, ScaleTo, RotateTo, FadeTo, ShakePosition, ValueTo, Stop, written from what the game's code calls; linear, run by the player loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Scale, Rotate, Shake, Fade, Value }

	Kind kind;
	Hashtable args;
	float time;
	float delay;
	LoopType loopType;
	bool isLocal;
	bool running;
	float elapsed;
	Vector3 start;
	Vector3 end;
	float shakeSign = 1f;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

	public static void Stop(GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Dispose();
	}

	static void Launch(GameObject target, Hashtable args, Kind kind) {
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.time = tween.Float("time", 1f);
		tween.delay = tween.Float("delay", 0f);
		tween.isLocal = tween.args["islocal"] is bool local && local;
		object loop = tween.args["looptype"];
		if (loop is LoopType type) tween.loopType = type;
		else if (loop is string name) tween.loopType = (LoopType)Enum.Parse(typeof(LoopType), name, true);
	}

	float Float(string key, float fallback) {
		object v = args[key];
		return v == null ? fallback : Convert.ToSingle(v);
	}

	Vector3 Override(Vector3 v) {
		return new Vector3(Float("x", v.x), Float("y", v.y), Float("z", v.z));
	}

	void Update() {
		elapsed += Time.deltaTime;
		if (!running) {
			if (elapsed < delay) return;
			TweenStart();
			elapsed = 0f;
		}
		float percentage = time > 0f ? elapsed / time : 1f;
		if (percentage < 1f) {
			Apply(percentage);
			return;
		}
		Apply(1f);
		if (loopType == LoopType.none) {
			Dispose();
			if (args["oncomplete"] is string method) {
				GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
				receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		if (loopType == LoopType.pingPong) {
			Vector3 swap = start;
			start = end;
			end = swap;
		}
		elapsed = 0f;
	}

	void TweenStart() {
		running = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.running && other.kind == kind && kind != Kind.Value) other.Dispose();
		Transform t = transform;
		switch (kind) {
		case Kind.Move:
			start = isLocal ? t.localPosition : t.position;
			end = Override(args["position"] is Vector3 position ? position : start);
			break;
		case Kind.Scale:
			start = t.localScale;
			end = Override(args["scale"] is Vector3 scale ? scale : start);
			break;
		case Kind.Rotate:
			start = isLocal ? t.localEulerAngles : t.eulerAngles;
			end = Override(args["rotation"] is Vector3 rotation ? rotation : start);
			end = new Vector3(start.x + DeltaAngle(start.x, end.x), start.y + DeltaAngle(start.y, end.y), start.z + DeltaAngle(start.z, end.z));
			break;
		case Kind.Shake:
			start = isLocal ? t.localPosition : t.position;
			end = Override(args["amount"] is Vector3 amount ? amount : Vector3.zero);
			break;
		case Kind.Fade:
			// Here the fade sets the alpha of the NGUI UIRects in the children, while iTween fades
			// the alpha of renderer material colors.
			UIRect rect = GetComponentInChildren<UIRect>(true);
			start = new Vector3(rect != null ? rect.alpha : 1f, 0f, 0f);
			end = new Vector3(Float("alpha", 0f), 0f, 0f);
			break;
		case Kind.Value:
			// Here from and to must be numbers; iTween's ValueTo also takes Vector2, Vector3,
			// Color and Rect values.
			start = new Vector3(Float("from", 0f), 0f, 0f);
			end = new Vector3(Float("to", 0f), 0f, 0f);
			break;
		}
	}

	static float DeltaAngle(float from, float to) {
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		else if (d < -180f) d += 360f;
		return d;
	}

	void Apply(float percentage) {
		Transform t = transform;
		// Here every tween is linear and any easetype argument is ignored; iTween eases with
		// easeOutExpo by default.
		Vector3 v = start + (end - start) * percentage;
		switch (kind) {
		case Kind.Move:
			if (isLocal) t.localPosition = v; else t.position = v;
			break;
		case Kind.Scale:
			t.localScale = v;
			break;
		case Kind.Rotate:
			if (isLocal) t.localEulerAngles = v; else t.eulerAngles = v;
			break;
		case Kind.Shake:
			// Here the shake flips between plus and minus amount, shrinking to zero at the end;
			// iTween picks a random offset within amount on each frame.
			Vector3 p = percentage < 1f ? start + end * ((1f - percentage) * shakeSign) : start;
			shakeSign = -shakeSign;
			if (isLocal) t.localPosition = p; else t.position = p;
			break;
		case Kind.Fade:
			foreach (UIRect rect in GetComponentsInChildren<UIRect>(true)) rect.alpha = v.x;
			break;
		case Kind.Value:
			if (args["onupdate"] is string method) {
				GameObject receiver = args["onupdatetarget"] as GameObject ?? gameObject;
				receiver.SendMessage(method, v.x, SendMessageOptions.DontRequireReceiver);
			}
			break;
		}
	}

	void Dispose() {
		running = false;
		enabled = false;
		Destroy(this);
	}
}
