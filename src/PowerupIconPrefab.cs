/*
 * Serializable pairing of a timed powerup type with a prefab.
 */
using UnityEngine;

[System.Serializable]
public class PowerupIconPrefab
{
	public TimeBasedPowerupType type;
	public GameObject prefab;
}
