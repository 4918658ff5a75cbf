// Stand-in for the native dialog plugin: DialogManager, written from what the game's code calls; records the messages shown and answers the callback, no device.
using System;
using System.Collections.Generic;

public class DialogManager {

	private static DialogManager instance;
	public static DialogManager Instance {
		get {
			if (instance == null) {
				instance = new DialogManager();
			}
			return instance;
		}
	}

	public List<string> messages = new List<string>();

	// What the user taps: true is the dialog's OK button; a test may set false.
	public bool answer = true;

	public void ShowSubmitDialog(string message, Action<bool> del) {
		messages.Add(message);
		if (del != null) {
			del(answer);
		}
	}
}
