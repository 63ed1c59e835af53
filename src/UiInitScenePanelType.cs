/*
 * Names the init scene panels, Loading 0 and LoginPanel 1.
 */
using UnityEngine;

public enum UiInitScenePanelType
{
    Loading = 0,
    LoginPanel = 1
}
