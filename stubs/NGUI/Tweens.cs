// Stand-in for NGUI (UI library): UITweener, TweenAlpha, TweenPosition, TweenScale, TweenRotation, TweenColor, written from what the game's code calls; linear, run by the player loop.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	/// <summary>
	/// No PingPong style here, unlike NGUI's tweener.
	/// </summary>
	public enum Style { Once, Loop }

	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	// How far the tween is from its start value (0) to its end value (1), which way it runs, and when its delay ends.
	float progress;
	bool forward = true;
	bool waiting = true;
	float beginAt;

	void Start() { Advance(); }
	void Update() { Advance(); }
	void OnDisable() { waiting = true; }

	void Advance() {
		float step = Time.deltaTime;
		if (waiting) {
			waiting = false;
			beginAt = Time.time + delay;
			step = 0f;
		}
		if (Time.time < beginAt) return;
		// animationCurve is never read, so progress moves linearly, unlike NGUI, which passes the
		// factor through the curve.
		progress += (duration <= 0f ? 1f : step / duration) * (forward ? 1f : -1f);
		if (style == Style.Loop) {
			progress -= Mathf.Floor(progress);
			OnUpdate(progress, false);
		} else if (duration > 0f && (forward ? progress < 1f : progress > 0f)) {
			OnUpdate(progress, false);
		} else {
			progress = Mathf.Clamp01(progress);
			OnUpdate(progress, true);
			enabled = false;
			// Handlers run once; those they do not remove stay for the next run.
			List<EventDelegate> finished = onFinished;
			onFinished = new List<EventDelegate>();
			EventDelegate.Execute(finished);
			foreach (EventDelegate del in finished) if (!onFinished.Contains(del)) onFinished.Add(del);
		}
	}

	public void Play() { Play(true); }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	void Play(bool toEnd) {
		forward = toEnd;
		if (!enabled) {
			enabled = true;
			waiting = true;
		}
		Advance();
	}

	public void ResetToBeginning() {
		waiting = true;
		progress = forward ? 0f : 1f;
		OnUpdate(progress, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.waiting = true;
		comp.duration = duration;
		comp.progress = 0f;
		comp.forward = true;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	float alphaValue = 1f;

	public float value {
		get {
			UIRect rect = GetComponentInChildren<UIRect>(true);
			return rect != null ? rect.alpha : alphaValue;
		}
		set {
			UIRect rect = GetComponentInChildren<UIRect>(true);
			if (rect != null) rect.alpha = value; else alphaValue = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f) {
			comp.OnUpdate(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) {
		transform.localRotation = Quaternion.Euler(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor));
	}
}

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished) {
		// Without a UIWidget this tween changes nothing; NGUI's TweenColor also colours a
		// SpriteRenderer, Light or material.
		UIWidget widget = GetComponentInChildren<UIWidget>(true);
		if (widget != null) widget.color = Color.Lerp(from, to, factor);
	}
}
