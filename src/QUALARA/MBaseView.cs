using UnityEngine;

namespace QUALARA
{
    /// <summary>
    /// M u iI base of MBaseView & MBaseController classes
    /// why anothe class sample u ask ? Because we cant override generic 
    /// properties in generic inherited class. It will drive u crazy.
    /// </summary>
    public abstract class MBaseView : MonoBehaviour
    {
        [HideInInspector]
        public bool isInTransition;

        public abstract void Show();
        public abstract void OnShowed();
        public abstract void Hide();
        public abstract void OnHided();
        /// <summary>
        /// Call this first in any UI system to initialize all panels OFF.
        /// </summary>
        public abstract void HideImmediately();
    }
}
