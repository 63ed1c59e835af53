/*
 * Toggles game sound from its Button and tints the icon to match. OnEnable repaints the icon so
 * its tint shows the current setting whenever it becomes visible.
 */
using UnityEngine;
using UnityEngine.UI;


public class SoundBtn : MonoBehaviour 
{
	public Image icon;

	public Color colorEnabled;
	public Color colorDisabled;

	private void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	public void OnEnable()
	{
		icon.color = SoundManager.IsSoundOn()? colorEnabled : colorDisabled;
	}

	void OnClick () 
	{
		SoundManager.OnOffSounds();
		Debug.LogError("CLOCK");
		icon.color = SoundManager.IsSoundOn()? colorEnabled : colorDisabled;
	}
}
