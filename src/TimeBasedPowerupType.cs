/*
 * Timed powerup kinds, with explicit values from zero to four.
 */
using UnityEngine;

public enum TimeBasedPowerupType
{
	Magnet = 0,
	RageModeGreen = 1,
	DoubleScore = 2,
	RageModeRed = 3,
	RageModeBlue = 4
}
