/*
 * Codes the placeholder kinds 1 to 15. Values are explicit, so the grouping blank line changes
 * nothing.
 */
using UnityEngine;

public enum PlaceHolderType
{
    Coin = 1,
    Laser_A = 2,
    RageModeItem = 3,
    BoostItem = 4,
    Laser_B = 5,
    Laser_C = 6,

    NpcHumanA = 7,
    NpcPlaneSmall = 8,
    Rocket = 9,
    Laser_Horizontal = 10,
    Laser_Diagonal_A = 11,
    Laser_Diagonal_B = 12,
    NpcCarBig = 13,
    NpcPlaneBig = 14,
    NpcCarSmall = 15,


}
