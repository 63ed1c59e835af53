/*
 * Serializable pair of floats holding a shake decay and a base shake intensity.
 */
using UnityEngine;

[System.Serializable]
public struct ShakeSetings
{
   
    public float shake_decay;
    public float baseShake_intensity;
}
