/*
 * Serializable pair linking an item short code to the sprite shown for it.
 */
using UnityEngine;

[System.Serializable]
public class ItemIcon
{
    public string shortCode;
    public Sprite sprite;

    public ItemIcon()
    { }
}
