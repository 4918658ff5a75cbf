/*
 * Blinks the attached UISprite: once Update has counted more than 0.7 s, it starts WaitForIt. That
 * coroutine hides the sprite for 0.7 s and then shows it again. OnEnable restarts the cycle with
 * the sprite visible.
 */
using UnityEngine;
using System.Collections;

public class EndMark : MonoBehaviour
{
	float fBlinkTime;
	float fBlinkWaitTime = 0.7f;
	float fClearBlinkTime = 0.7f;
	UISprite uisTmp;
	bool isBlinking;

	void Awake()
	{
		uisTmp = gameObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if(!isBlinking)
		{
			fBlinkTime += Time.deltaTime;
			if(fBlinkWaitTime < fBlinkTime)
			{
				fBlinkTime = 0;
				// isBlinking is set on the coroutine's first step, so Update starts no second
				// blink while one runs.
				StartCoroutine("WaitForIt");
			}
		}
	}

	IEnumerator WaitForIt()
	{
		isBlinking = true;
		fBlinkTime = 0;
		uisTmp.enabled = false;
		yield return new WaitForSeconds(fClearBlinkTime);
		uisTmp.enabled = true;
		isBlinking = false;
	}
	
	/// <summary>
	/// A deactivated object's coroutine stops, possibly mid-hide, so this re-shows the sprite and
	/// clears the flag.
	/// </summary>
	void OnEnable()
	{
		fBlinkTime = 0;
		uisTmp.enabled = true;
		isBlinking = false;
	}
}
