/*
 * Serializable pairing of an info animation kind with its icon sprite and text; the kind enum
 * starts at zero.
 */
using UnityEngine;

[System.Serializable]
public class InfoAnimationData
{
	public InfoAnimationType type;
	public Sprite icon;
	public string text;
}

public enum InfoAnimationType
{
	Magnet =0,
	DoubleScore,
	RageMode_Blue,
	RageMode_Red,
	RageMode_Green
}
