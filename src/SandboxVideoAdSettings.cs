/*
 * Wrapper that lets JsonUtility parse the top-level object holding the ad entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SandboxVideoAdSettings
{
    public List<SandboxVideAdSetting> settings;
}
