// Stand-in for the Unity engine's Java bridge (AndroidJavaObject, AndroidJavaClass): calls are recorded; no Java behind them, values are defaults.
using System.Collections.Generic;

namespace UnityEngine {
	public class AndroidJavaObject {
		/// <summary>Every construction, call and field read, as "class.member".</summary>
		public static readonly List<string> Calls = new List<string>();

		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args) : this(className) {
			Calls.Add(className + ".<init>");
		}

		protected AndroidJavaObject(string className) {
			this.className = className;
		}

		public void Call(string methodName, params object[] args) {
			Calls.Add(className + "." + methodName);
		}

		/// <summary>A Java object result is a stand-in object named after the member; other results are the type's default.</summary>
		public T Call<T>(string methodName, params object[] args) {
			Calls.Add(className + "." + methodName);
			return Result<T>(methodName);
		}

		public T Get<T>(string fieldName) {
			Calls.Add(className + "." + fieldName);
			return Result<T>(fieldName);
		}

		protected static T Result<T>(string member) {
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(member);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
			Calls.Add(className);
		}

		public T GetStatic<T>(string fieldName) {
			Calls.Add(className + "." + fieldName);
			return Result<T>(fieldName);
		}
	}
}
