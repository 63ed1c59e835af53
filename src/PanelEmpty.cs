/*
 * Panel with no behaviour of its own; it only reports UiPanelType.Empty.
 */
using System;
using QUALARA;
using UnityEngine;
using UnityEngine.EventSystems;

public class PanelEmpty : MView<UiPanelType>
{
    public override UiPanelType Type
    {
        get { return UiPanelType.Empty; }
    }

   
}
