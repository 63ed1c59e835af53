using UnityEngine;

namespace QUALARA
{
    /// <summary>
    /// M u iI base of MBaseView & MBaseController classes
    /// why anothe class sample u ask ? Because we cant override generic 
    /// properties in generic inherited class. It will drive u crazy.
    /// </summary>
    public abstract class MBaseController : MonoBehaviour
    {
        public abstract MBaseView CurrentView { get; set; }
        public bool showDefaultPanel;
        public abstract MBaseView ShowDefaultPanel();
        public abstract MBaseView HideCurrentPanel();
    }
}
