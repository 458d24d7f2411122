// Stand-in for the BRIDAVEX vehicle package's VehicleStandardInput, the vehicle's player input reader (not the package): a plain component MyGameManager switches on and off; no input is read.
using UnityEngine;

namespace BRIDAVEX
{
	public class VehicleStandardInput : MonoBehaviour
	{
	}
}
