using UnityEngine;
using System.Collections;

/// <summary>
/// Player messages drawn with OnGUI, reached through Instance (set in Awake).
/// </summary>
public class TPSA_PlayerGUI : MonoBehaviour {

	public static TPSA_PlayerGUI Instance;

	/// <summary>
	/// How long a picked object stays on screen, in seconds.
	/// </summary>
	public float PickupShowTime = 2f;
	public float PickupIconSize = 64f;

	private Texture pickupTexture;
	private string pickupName;
	private float pickupHideTime;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Shows the picked object's texture and name for PickupShowTime seconds.
	/// </summary>
	public void ShowPickupObject(Texture texture, string name)
	{
		pickupTexture = texture;
		pickupName = name;
		pickupHideTime = Time.time + PickupShowTime;
	}

	void OnGUI()
	{
		if (Time.time >= pickupHideTime)
		{
			return;
		}

		// Centred horizontally, two thirds of the way down the screen, with the name below.
		float x = (Screen.width - PickupIconSize) / 2f;
		float y = Screen.height * 2f / 3f;

		if (pickupTexture != null)
		{
			GUI.DrawTexture(new Rect(x, y, PickupIconSize, PickupIconSize), pickupTexture, ScaleMode.ScaleToFit);
		}

		GUI.Label(new Rect(x - 68f, y + PickupIconSize, PickupIconSize + 136f, 24f), pickupName);
	}
}
