using UnityEngine;

namespace SceneScript {
	/// <summary>
	/// 暗転中の矩形に付くコンポーネント。TextChange.callRectangle が有効にする。
	/// </summary>
	public class SaveScene : MonoBehaviour {
	}
}
