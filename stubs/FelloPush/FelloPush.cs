// Stand-in for the Fello push SDK: FelloPush component, written from what the game's code calls; keeps the scheduled local notifications, no device.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FelloPush : MonoBehaviour {

	public class LocalNotification {
		public string message;
		public DateTime date;
		public string label;
	}

	public List<LocalNotification> notifications = new List<LocalNotification>();

	public void ScheduleLocalNotification(string message, DateTime date, string label) {
		LocalNotification n = new LocalNotification();
		n.message = message;
		n.date = date;
		n.label = label;
		notifications.Add(n);
	}

	public void CancelLocalNotification(string label) {
		notifications.RemoveAll(n => n.label == label);
	}
}
