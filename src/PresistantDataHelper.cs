/*
 * A singleton whose game object survives scene loads, after the base Awake has run.
 */
using UnityEngine;

public class PresistantDataHelper : MSingleton<PresistantDataHelper>
{
    public override void Awake()
    {
        base.Awake();

        DontDestroyOnLoad(gameObject);
    }
}
