/*
 * Names tutorial steps A to E as 0 to 4, with None as 5.
 */
using UnityEngine;

public enum TutorialStepType
{
    StepA = 0,
    StepB = 1,
    StepC = 2,
    StepD = 3,
    StepE = 4,
    None = 5
}
