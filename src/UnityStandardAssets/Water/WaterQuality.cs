/*
 * Water quality levels, ordered from Low at 0 to High at 2.
 */
namespace UnityStandardAssets.Water {
	public enum WaterQuality {
		High = 2,
		Medium = 1,
		Low = 0,
	}
}
