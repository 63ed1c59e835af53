/*
 * Names level kinds, with values counting upward from an explicit 1.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBLevelType
	{
	    HIGHEST_LEVEL_REACHED = 1,
	    CURRENT_AREA,
	    CHARACTER_LEVEL,
	    OTHER_SEQUENTIAL,
	    OTHER_NONSEQUENTIAL
	}
}
