/*
 * Serializable count of collected parts for one rage type; the type enum starts at one.
 */
using UnityEngine;

[System.Serializable]
public class RageModePartsData
{
	public RageModeCollectableType type;

	public int collectedAmount;
}

public enum RageModeCollectableType
{
	RageBlue = 1,
	RageRed = 2,
	RageGreen = 3
}
