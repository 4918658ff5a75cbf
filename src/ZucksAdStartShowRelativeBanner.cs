#pragma warning disable 109

using UnityEngine;

/// <summary>
/// ZucksAdStartShowRelativeBannerクラス。
/// 广告表示用设置Spot
/// </summary>
public class ZucksAdStartShowRelativeBanner : ZucksAdNetworkBanner
{
	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		// Persists across scenes and does not show itself on Start; the caller decides when.
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Start
	/// </summary>
	void Start()
	{
	}	

	/// <summary>
	/// OnDestroy
	/// </summary>
	void OnDestroy()
	{
		base.Hide();
	}
}
