/*
 * Animates the material's _Flip shader value toward -1 or back toward 1, one step per frame. It
 * also sets the material's _Color. setFlip and getFlip fetch the Renderer themselves, so they work
 * even before Start has run.
 */
using UnityEngine;
using System.Collections;

public class ShaderManager : MonoBehaviour {
	Renderer ownRenderer;
	public float fWaitTime;
	public float fSpeed=1.0f;
	void Start () {
		ownRenderer = this.gameObject.GetComponent<Renderer>();
	}
	public IEnumerator chnageShaderFlip(){
		// With fSpeed 1, stepping from 1 down past -1 takes about two seconds, and the last step
		// can overshoot slightly below -1.
		yield return new WaitForSeconds(fWaitTime);
		AudioController.Play("SE_mini_game_tranp");
		while (ownRenderer.material.GetFloat ("_Flip") > -1f) {
			float materialFrip = ownRenderer.material.GetFloat ("_Flip");
			materialFrip -= Time.deltaTime*fSpeed;
			ownRenderer.material.SetFloat ("_Flip", materialFrip);
			yield return 0;
		}
	}

	public void setColor(float r,float g,float b,float alpha){
		ownRenderer.material.SetColor ("_Color", new Color(r,g,b,alpha));
	}

	public IEnumerator returnShaderFlip(){
		yield return new WaitForSeconds(fWaitTime);
		AudioController.Play("SE_mini_game_tranp");
		while (ownRenderer.material.GetFloat("_Flip") < 1f) {
			float materialFrip = ownRenderer.material.GetFloat("_Flip");
			// This steps twice as fast as the flip, so with fSpeed 1 the return from -1 to 1 takes
			// about one second.
			materialFrip += Time.deltaTime*fSpeed*2;
			ownRenderer.material.SetFloat("_Flip",materialFrip);
			yield return 0;
		}
	}

	public void setFlip(float fNewFrip){
		if (!ownRenderer) {
			ownRenderer = this.gameObject.GetComponent<Renderer> ();
		}
		ownRenderer.material.SetFloat ("_Flip", fNewFrip);
	}

	public float getFlip(){
		if (!ownRenderer) {
			ownRenderer = this.gameObject.GetComponent<Renderer> ();
		}
		return ownRenderer.material.GetFloat ("_Flip");
	}
}
