// Stand-in for the Unity engine (UnityEngine.AnimationCurve): a curve of keys; only the straight line is made.
namespace UnityEngine {
	public class AnimationCurve {
		readonly float[] times;
		readonly float[] values;

		AnimationCurve(float[] times, float[] values) {
			this.times = times;
			this.values = values;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve(new[] { timeStart, timeEnd }, new[] { valueStart, valueEnd });
		}
	}
}
