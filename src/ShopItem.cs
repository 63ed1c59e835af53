/*
 * Serializable shop entry with type, icon, display name and price; the type enum has a single
 * Shield value.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ShopItem
{
	public ShopItemType type;
	public Sprite icon;
	public string name;
	public int price;
}

public enum ShopItemType
{
	Shield
}
