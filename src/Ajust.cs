/*
 * When a collider named Ajust exits, shifts local X by 1918.
 */
using UnityEngine;

public class Ajust : MonoBehaviour {
	
	void OnTriggerExit(Collider collider)
	{
		if(collider.name == "Ajust")
		{
			gameObject.transform.SetLocalPositionX(gameObject.transform.localPosition.x + 1918);
		}
	}
}
