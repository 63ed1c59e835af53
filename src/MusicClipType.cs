/*
 * Names music clips for intro, gameplay and game over, coded 1 to 3.
 */
using UnityEngine;

public enum MusicClipType
{
    Intro           = 1,
    GamePlay        = 2,
    GameOver        = 3,
}
