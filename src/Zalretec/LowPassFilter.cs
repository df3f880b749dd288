/*
 * First-order low-pass filter: the first sample after construction or Reset passes through
 * unchanged, and later samples blend in with weight 1 - exp(-h/tau).
 */
using UnityEngine;

namespace Zalretec{
	public class LowPassFilter
	{
		public float filteredValue;

		private float tau;
		private int iteration;
		
		public LowPassFilter(float tau) {
			this.tau = tau;
		}

		public float NextStep(float h, float raw) {
			if (iteration == 0) {
				filteredValue = raw;
			} else {
				// For example, h equal to tau gives an alpha of about 0.368, so the new sample
				// contributes about 63%.
				float alpha = Mathf.Exp (-h/tau);
				filteredValue = alpha * filteredValue + (1f - alpha) * raw;
			}
			iteration++;
			return filteredValue;
		}
		public void Reset(){
			iteration = 0;
		}
	}
}
