// Stand-in for the Unity engine (UnityEngine.Camera): the scene's main camera, orthographic screen-to-world mapping; no rendering.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 1f;

		/// <summary>The active camera tagged "MainCamera"; the scene holds one, so a blank one is made when none is there.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				GameObject cam = GameObject.CreatePlaceholder("Main Camera");
				cam.tag = "MainCamera";
				return cam.AddComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * unit, p.y + (position.y - Screen.height / 2f) * unit, p.z + position.z);
		}
	}
}
