using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Talrelia.CALExtensions;

namespace Talrelia.Shell
{
    /// <summary>
    /// The window: a menu, and a TabControl that is the region TabbedRegion.
    /// </summary>
    public partial class ShellWindow : Window
    {
        public ShellWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds each component under its path of nested menu headers; the last header runs the
        /// component's command.
        /// </summary>
        public void AddMenuItems(IEnumerable<MenuComponent> components)
        {
            foreach (MenuComponent component in components)
            {
                ItemCollection items = menu.Items;
                MenuItem item = null;
                foreach (string header in component.Items)
                {
                    item = items.OfType<MenuItem>().FirstOrDefault(existing => (string)existing.Header == header);
                    if (item == null)
                    {
                        item = new MenuItem { Header = header };
                        items.Add(item);
                    }
                    items = item.Items;
                }
                item.Command = component.Command;
            }
        }
    }
}
