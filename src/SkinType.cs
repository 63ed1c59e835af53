/*
 * Declares two enums. SkinCode gives each skin a fixed code from 0 to 11, with Winner at 2 between
 * REX_01 and REX_02. SkinType codes default, virtual goods and special skins.
 */
using UnityEngine;

public enum SkinCode
{
    _SKIN_DEFAULT   = 0,
    _SKIN_REX_01    = 1,
    _SKIN_WINNER    = 2, 
    _SKIN_REX_02    = 3,
    _SKIN_REX_03    = 4,
    _SKIN_REX_04    = 5,
    _SKIN_REX_05    = 6,
    _SKIN_REX_06    = 7,
    _SKIN_REX_07    = 8,
    _SKIN_REX_08    = 9,
    _SKIN_REX_09    = 10,
    _SKIN_REX_10    = 11,
}

public enum SkinType
{
    Default         = 0,
    VirtualGoods    = 1,
    Special         = 2,
}
