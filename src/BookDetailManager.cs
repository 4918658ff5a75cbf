using UnityEngine;
using MyLibrary_CSVLoad;

/// <summary>
/// Holds a main manager reference and an empty Start; no detail logic is present here.
/// </summary>
public class BookDetailManager : MonoBehaviour {

    private GameMainManager gcGame;             //メインマネージャ

	// Use this for initialization
	void Start () {
	
	}
}
