// Stand-in for UnityEngine.Analytics: Analytics.CustomEvent, written from what the game's code calls; records the events, sends nothing.
using System.Collections.Generic;

namespace UnityEngine.Analytics {

	public static class Analytics {

		public class CustomEventRecord {
			public string name;
			public IDictionary<string, object> eventData;
		}

		public static List<CustomEventRecord> events = new List<CustomEventRecord>();

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			CustomEventRecord r = new CustomEventRecord();
			r.name = customEventName;
			r.eventData = eventData;
			events.Add(r);
		}
	}
}
