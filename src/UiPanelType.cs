/*
 * Codes the UI panels by hand. The values skip 3 and 4, so members can be added without shifting
 * others.
 */
using UnityEngine;

public enum UiPanelType
{

    InitScreen      = 0,
    InGame          = 1,
    GameOver        = 2,
    
    Empty           = 5,

    Tutorial        = 6,
    LeaderBoard     = 7,

    Shop            = 8,
    Settings        = 9,

    Others          = 10,

    Skins           = 11


}
