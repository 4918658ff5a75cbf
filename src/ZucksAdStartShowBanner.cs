#pragma warning disable 109

using UnityEngine;

/// <summary>
/// ZucksAdStartShowBannerクラス。
/// 广告表示用设置Spot
/// </summary>
public class ZucksAdStartShowBanner : ZucksAdNetworkBanner
{
	/// <summary>
	/// Start
	/// </summary>
	void Start()
	{
		// Shows the banner as soon as it starts and hides it when destroyed.
		base.Show();
	}

	/// <summary>
	/// OnDestroy
	/// </summary>
	void OnDestroy()
	{
		base.Hide();
	}
}
