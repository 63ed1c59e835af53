/*
 * Serializable inspector pair of a placeholder type and its prefab.
 */
using UnityEngine;

[System.Serializable]
public class DynamicObjects
{
    public PlaceHolderType type;
    public GameObject prefab;
}
