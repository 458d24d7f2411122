// Stand-in for the BRIDAVEX vehicle package's TireMarksRenderer, the tire skid-mark renderer (not the package): a plain component TireFxData refers to; no marks are drawn.
using UnityEngine;

namespace BRIDAVEX
{
	public class TireMarksRenderer : MonoBehaviour
	{
	}
}
