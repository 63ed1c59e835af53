/*
 * Two quality profiles, Low as 0 and High as 1.
 */
using UnityEngine;

public enum QualityProfile
{
    Low = 0,
    High = 1   
}
