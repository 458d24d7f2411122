// Stand-in for the BRIDAVEX vehicle package's VehicleController, the vehicle's drive and physics controller (not the package): a plain component MyGameManager switches on and off; the car is not driven.
using UnityEngine;

namespace BRIDAVEX
{
	public class VehicleController : MonoBehaviour
	{
	}
}
