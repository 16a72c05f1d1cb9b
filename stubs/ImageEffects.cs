// Renderer stand-ins for the Standard Assets image effects (Bloom, LensAberrations,
// TonemappingColorGrading): camera components that hold the fields the scripts set.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : MonoBehaviour
	{
		public float bloomIntensity = 0.5f;
	}
}

namespace UnityStandardAssets.CinematicEffects
{
	public class LensAberrations : MonoBehaviour
	{
		public class ChromaticAberrationSettings
		{
			public float amount;
		}

		public ChromaticAberrationSettings chromaticAberration = new ChromaticAberrationSettings();
	}

	public class TonemappingColorGrading : MonoBehaviour { }
}
