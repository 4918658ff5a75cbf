// Stand-in for NGUI (UI library): EventDelegate, written from what the game's code calls.
using System.Collections.Generic;

/// <summary>
/// Runs listed callbacks; a null list throws here, where NGUI's Execute skips it.
/// </summary>
public class EventDelegate {
	public delegate void Callback();

	Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public static EventDelegate Set(List<EventDelegate> list, Callback callback) {
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Execute(List<EventDelegate> list) {
		for (int i = 0; i < list.Count; ++i) list[i].Execute();
	}

	void Execute() {
		UnityEngine.Object target = callback.Target as UnityEngine.Object;
		if (!ReferenceEquals(target, null) && target == null) return;
		callback();
	}
}
