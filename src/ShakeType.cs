/*
 * Names the shake cases by explicit codes zero through four.
 */
using UnityEngine;

public enum ShakeType
{
    SmallExplosion = 0,
    OnKilled = 1,
    OnHitGround = 2,
    OnJumpDone = 3,

    LabExplosion = 4,

}
