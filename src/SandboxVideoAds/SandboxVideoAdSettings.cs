/*
 * JSON root: the ad entries plus how many of them the app may cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SandboxVideoAds
{
    	[Serializable]
    public class SandboxVideoAdSettings
	{
	    public List<SandboxVideAdSetting> settings;
	    public int appCanCacheVideosLimit;
	}
}
