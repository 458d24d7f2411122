// Stand-in for the BRIDAVEX vehicle package's VehicleAudio, the vehicle's engine sound (not the package): a plain component MyGameManager switches on and off; no sound is made.
using UnityEngine;

namespace BRIDAVEX
{
	public class VehicleAudio : MonoBehaviour
	{
	}
}
