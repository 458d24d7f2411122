// Stand-in for the Unity Ads video service (not the service): the component on the "UnityAds" object that answers "ShowUnityVideo" by logging it; no video is shown.
using UnityEngine;

namespace UnityEngine.Advertisements
{
	/// <summary>
	/// Put on the scene object named "UnityAds": ScriptManager sends it "ShowUnityVideo" when a level's
	/// result screen comes up. It logs the request and counts it in <see cref="VideosAsked"/>.
	/// </summary>
	public class UnityAdsVideo : MonoBehaviour
	{
		public int VideosAsked;

		public void ShowUnityVideo()
		{
			VideosAsked++;
			Debug.Log("Unity Ads stand-in: ShowUnityVideo asked; no video is shown.");
		}
	}
}
