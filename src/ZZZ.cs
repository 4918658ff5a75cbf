/*
 * Blinks three child objects in a loop: Child1, Child2 and Child3 turn on 0.2 seconds apart, stay
 * on for 0.5 seconds, then all turn off for 0.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class ZZZ : MonoBehaviour {
	
	GameObject goChild1 ;
	GameObject goChild2 ;
	GameObject goChild3 ;

	// Use this for initialization
	void Start () {
		goChild1 = transform.FindChild("Child1").gameObject ;
		goChild2 = transform.FindChild("Child2").gameObject ;
		goChild3 = transform.FindChild("Child3").gameObject ;
		StartCoroutine( "OnOff" ) ;
	}

	IEnumerator OnOff()
	{
		goChild1.SetActive(true) ;
		yield return new WaitForSeconds(0.2f);
		goChild2.SetActive(true) ;
		yield return new WaitForSeconds(0.2f);
		goChild3.SetActive(true) ;
		yield return new WaitForSeconds(0.5f);
		goChild1.SetActive(false) ;
		goChild2.SetActive(false) ;
		goChild3.SetActive(false) ;
		yield return new WaitForSeconds(0.5f);
		// The coroutine restarts itself by name, so the cycle repeats every 1.4 seconds
		// (0.2+0.2+0.5+0.5).
		StartCoroutine( "OnOff" ) ;
	}

	// Update is called once per frame
	void Update () {

	}
}
