#pragma warning disable 109

using UnityEngine;

/// <summary>
/// ZucksAdStartShowInterstitialクラス。
/// 广告表示用设置Spot
/// </summary>
public class ZucksAdStartShowInterstitial : ZucksAdNetworkInterstitial
{
	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		// Survives scene loads so one interstitial object serves every scene.
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// OnDestroy
	/// </summary>
	void OnDestroy()
	{
		HideInterstitial();
	}
}
