using UnityEngine;

namespace BRIDAVEX
{
	/// <summary>
	/// Class that identifies what particle emitter and marks renderer was last used on a tire.
	/// </summary>
	public class TireFxData
	{
		/// <summary>
		/// Last used marks renderer.
		/// </summary>
		public TireMarksRenderer lastRenderer;
		/// <summary>
		/// The marks delta.
		/// </summary>
		public float marksDelta;
		/// <summary>
		/// The last marks index.
		/// </summary>
		public int lastMarksIndex = -1;
		/// <summary>
		/// Last used particle tinme.
		/// </summary>
		public float lastParticleTime = -1.0f;
		/// <summary>
		/// Last used particle emitter.
		/// </summary>
		public TireParticleEmitter lastEmitter;
		/// <summary>
		/// The slip time of the tire.
		/// </summary>
		public float slipTime;
	}
}
