// Stand-in for the ConsoliAds ad service (not the service): logs each ad asked for and shows nothing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ad service the menu and game manager ask for interstitials and banner hiding. Always at hand
/// through <see cref="Instance"/>; every call is logged and added to <see cref="Asked"/>
/// (e.g. "ShowInterstitial(2)", "HideBanner()"), which a test may read or clear.
/// </summary>
public class ConsoliAds
{
	static readonly ConsoliAds instance = new ConsoliAds();

	public static ConsoliAds Instance { get { return instance; } }

	public readonly List<string> Asked = new List<string>();

	public void ShowInterstitial(int sceneIndex)
	{
		Record("ShowInterstitial(" + sceneIndex + ")");
	}

	public void HideBanner()
	{
		Record("HideBanner()");
	}

	void Record(string request)
	{
		Asked.Add(request);
		Debug.Log("ConsoliAds stand-in: " + request + " asked; no ad is shown.");
	}
}
