using System.Windows.Input;

namespace Talrelia.CALExtensions
{
    /// <summary>
    /// One entry that a module adds to the shell's menu.
    /// </summary>
    public class MenuComponent
    {
        /// <summary>
        /// The path of nested menu headers, outermost first; the last one is the entry itself.
        /// </summary>
        public string[] Items { get; set; }

        /// <summary>
        /// The command that the last entry of the path runs.
        /// </summary>
        public ICommand Command { get; set; }
    }
}
