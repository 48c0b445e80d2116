namespace Talrelia.CALExtensions
{
    /// <summary>
    /// A view model that adds entries to the shell's menu.
    /// </summary>
    public interface IMenuModel
    {
        /// <summary>Gets the menu entries.</summary>
        MenuComponent[] MenuItems { get; }
    }
}
