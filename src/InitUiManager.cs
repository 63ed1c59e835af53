/*
 * Holds the init scene's panels, sets up ads after the base controller wakes, and looks up a panel
 * by type; SingleOrDefault throws if two panels share a type.
 */
using System.Linq;

public class InitUiManager : QUALARA.MController<UiInitScenePanelType>
{
    public override void Awake()
    {
        base.Awake();
        SyreToManager.InitAds();
    }

    public T GetPanel<T>(UiInitScenePanelType panelType) where T : QUALARA.MView<UiInitScenePanelType>
    {
        return panels.SingleOrDefault(o => o.Type == panelType) as T;
    }
}
