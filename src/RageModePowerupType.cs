/*
 * Names the rage mode powerups by codes zero through two.
 */
using UnityEngine;

public enum RageModePowerupType
{
    Laser = 0,
    Rocket = 1,
    RoboRex = 2
}
