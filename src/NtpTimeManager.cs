using UnityEngine;
using System;

/// <summary>
/// ゲーム内の時計。時刻は DateTimeNist から取得する。
/// </summary>
public class NtpTimeManager : MonoBehaviour {

	bool bReady = false;	//時刻取得済みフラグ

	void Start () {
		bReady = true;
	}

	//現在時刻
	public DateTime Date {
		get {
			return DateTimeNist.Now;
		}
	}

	//時刻が使えるか
	public bool getReady () {
		return bReady;
	}
}
