/*
 * Keeps this component's GameObject alive across scene loads.
 */
using UnityEngine;

public class DontDestroyObj : MonoBehaviour {

	void Awake()
	{
		DontDestroyOnLoad (this);
	}
}
