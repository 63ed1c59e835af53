/*
 * Loading panel of the init scene, found by its Loading type.
 */
using QUALARA;

public class UiInitPanel_Loading : MView<UiInitScenePanelType>
{
    public override UiInitScenePanelType Type => UiInitScenePanelType.Loading;
}
