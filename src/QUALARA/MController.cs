using UnityEngine;

namespace QUALARA
{
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Switches between panels keyed by T, so at most one panel is shown at a time.
    /// </summary>
    public abstract class MController<T> : MBaseController
    {
        /// <summary>
        /// Panel chosen by its Type value when ShowDefaultPanel runs.
        /// </summary>
        public T defaultPanel; // define the panel which will be showed in first place.
        public MBaseView[] ViewReferences; // all panels references which will be managed with the panel. Very Important!

        private MBaseView _currentView; // next will help on switch panels
        public List<MView<T>> panels = new List<MView<T>>();


        public override MBaseView CurrentView
        {
            get { return _currentView; }
            set { _currentView = value; }
        }

        /// <summary>
        /// Hides every panel at once so none starts visible. Every entry must be an MView&lt;T&gt;,
        /// or a null is added to the list.
        /// </summary>
        public virtual void Awake()
        {
            foreach (var item in ViewReferences)
            {
                panels.Add(item as MView<T>);
                item.HideImmediately();
            }
            _currentView = null;
        }

        public virtual void SwitchPanel(T panelToOpen)
        {
            // first check the current panel
            MBaseView newPanel = GetPanel(panelToOpen);

            // Double panel Check for safety
            if (_currentView == newPanel)
                return;

            // The coroutine is started by its name as a string, so renaming the method breaks this
            // call.
            StartCoroutine("SwitchPanelOverTime", newPanel);
        }
        /// <summary>
        /// This during switches our panels.
        /// </summary>
        IEnumerator SwitchPanelOverTime(MBaseView newView)
        {
            // if not null just fade out first an than fadeIn our up coming panel.
            if (_currentView != null)
            {
                _currentView.Hide();

                // Waits for the hide to finish before the new panel starts to show.
                while (_currentView.isInTransition)
                {
                    yield return null;
                }

                _currentView = null;
            }

            _currentView = newView;// next will be a new view
            _currentView.Show(); // start our transition

            while (_currentView.isInTransition)
            {
                yield return null;
            }
        }
        /// <summary>
        /// this grab the panels from the references for the iteration state.
        /// </summary>
        private MView<T> GetPanel(T panelType)
        {
            return panels.SingleOrDefault(o => EqualityComparer<T>.Default.Equals(o.Type, panelType));
        }

        public override MBaseView HideCurrentPanel()
        {
            if (_currentView != null)
            {
                MBaseView hiddenView = _currentView;
                _currentView = null;
                hiddenView.Hide();
                return hiddenView;
            }

            return null;
        }

        /// <summary>
        /// Returns the default panel so the caller can wait on its isInTransition.
        /// </summary>
        public override MBaseView ShowDefaultPanel()
        {
            SwitchPanel(defaultPanel);
            return GetPanel(defaultPanel);
        }
    }
}
