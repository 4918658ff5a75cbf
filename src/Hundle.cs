/*
 * Raises the UISprite depth of any entering GachaBall-tagged collider to 11.
 */
using UnityEngine;

public class Hundle : MonoBehaviour {
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.CompareTag("GachaBall")){
			collider.gameObject.GetComponent<UISprite>().depth = 11;
		}
	}
}
