/*
 * Animates this object and reports coins to the GameMainManager that Start finds by the Manager
 * tag. pukaPuka bobs it, and delCoin fades it out, calls addGetCoin and refreshes the coin label.
 */
using UnityEngine;

public class MovieBalloon : MonoBehaviour {
	
	GameMainManager gcGame;

	// Use this for initialization
	void Start () {
		gcGame = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameMainManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void pukaPuka(){
		// Loops forever between the current local y and 20 units higher, one second each way.
		iTween.MoveTo(this.gameObject,iTween.Hash("y",(this.gameObject.transform.localPosition.y + 20), "easeType", "linear","isLocal",true, "time",1.0f, "loopType", iTween.LoopType.pingPong));
	}
	
	public void delCoin(){
		TweenAlpha.Begin(this.gameObject,0.5f,0f);
		gcGame.addGetCoin();
		gcGame.updateCoinText(gcGame.returnGetCoin());
	}
	
	public void updateCoinText(){
	}
}
