// Stand-in for the Composite Application Library's regions (no registry serves the library):
// a ContentControl shows its one active view, an ItemsControl shows all its views.
using System.Windows.Controls;

namespace Microsoft.Practices.Composite.Regions
{
    internal class Region : IRegion
    {
        private readonly Control _control;
        private object _activeView;

        public Region(Control control)
        {
            _control = control;
        }

        /// <summary>
        /// Adds a view: an ItemsControl shows it beside the others; a ContentControl shows it
        /// only while no other view is active.
        /// </summary>
        public void Add(object view)
        {
            ItemsControl itemsControl = _control as ItemsControl;
            if (itemsControl != null)
            {
                itemsControl.Items.Add(view);
            }
            else if (_activeView == null)
            {
                Activate(view);
            }
        }

        public void Activate(object view)
        {
            ContentControl contentControl = _control as ContentControl;
            if (contentControl != null)
            {
                _activeView = view;
                contentControl.Content = view;
            }
        }

        public void Deactivate(object view)
        {
            ContentControl contentControl = _control as ContentControl;
            if (contentControl != null && _activeView == view)
            {
                _activeView = null;
                contentControl.Content = null;
            }
        }
    }
}
