/*
 * Names the two single powerups, Magnet 0 and DoubleScore 1.
 */
using UnityEngine;

public enum SinglePowerupType
{
    Magnet = 0,
    DoubleScore = 1,
}
