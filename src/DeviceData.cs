/*
 * Sets up the device when the object wakes: it turns off multi-touch, sets the target frame rate
 * from ConstData, keeps the screen from sleeping and picks a quality profile.
 */
using UnityEngine;

public class DeviceData : MSingleton<DeviceData>
{
	public bool forceLow = false;

	
	public QualityProfile currentQualityProfile;
	public override void Awake()
	{
		base.Awake();
		Input.multiTouchEnabled = false;
		Application.targetFrameRate = ConstData.TARGET_FPS;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		CalculateQualityProfile();
	}

	/// <summary>
	/// Returns Low when forceLow is set, the screen is under 640 pixels high, or system memory is
	/// under 1000 MB. Otherwise it returns High, so a 720-pixel screen with 2048 MB gets High.
	/// </summary>
	void CalculateQualityProfile()
	{
		if(forceLow)
		{
			currentQualityProfile = QualityProfile.Low;
			return;
		}
		if(Screen.height < 640)
		{
			currentQualityProfile = QualityProfile.Low;
			return;
		}
		if(SystemInfo.systemMemorySize < 1000)
		{
			currentQualityProfile = QualityProfile.Low;
			return;
		}
		currentQualityProfile = QualityProfile.High;
	}
}
