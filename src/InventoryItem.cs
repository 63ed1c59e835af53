/*
 * Names inventory items by explicit codes zero through five.
 */
using UnityEngine;

public enum InventoryItem
{
    Shield = 0,
    x2score = 1,
    Magnet = 2,

    Laser = 3,
    Rocket = 4,
    RoboRex = 5,
}
