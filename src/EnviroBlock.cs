/*
 * Environment block that returns to its stored container position when reset.
 */
using UnityEngine;

public class EnviroBlock : MonoBehaviour
{
    public Vector3 basePositionInContainer;

    public void AvtivateBlock()
    {
    }

    public void ResetBlock()
    {
        transform.position = basePositionInContainer;
    }
}
