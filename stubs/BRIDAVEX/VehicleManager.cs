// Stand-in for the BRIDAVEX vehicle package's VehicleManager (not the package): records which vehicle is driven; no vehicle physics.
using UnityEngine;

namespace BRIDAVEX
{
	/// <summary>
	/// On the scene object "Vehicle Manager". SelectVehicle(index) records the index of the vehicle now
	/// driven (the game passes its CarNum, the same index as its CityCars); -1 until one is chosen.
	/// </summary>
	public class VehicleManager : MonoBehaviour
	{
		public int SelectedVehicle = -1;

		public void SelectVehicle(int index)
		{
			SelectedVehicle = index;
		}
	}
}
