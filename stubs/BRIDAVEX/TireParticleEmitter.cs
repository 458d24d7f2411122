// Stand-in for the BRIDAVEX vehicle package's TireParticleEmitter, the tire smoke/dust emitter (not the package): a plain component TireFxData refers to; no particles are made.
using UnityEngine;

namespace BRIDAVEX
{
	public class TireParticleEmitter : MonoBehaviour
	{
	}
}
