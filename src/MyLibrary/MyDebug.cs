/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

//■===================○ 　デバッグ　○===================■
namespace MyLibrary{
	public class MyDebug : MonoBehaviour {
	}
}
