/*
 * Lets a view model attach itself to a view through the settable ViewModel property.
 */
using Talrelia.SystemManager.AudioManager.ViewModel;

namespace Talrelia.SystemManager.AudioManager.View
{
    public interface IAudioManagerView
    {
        IAudioManagerViewModel ViewModel { get; set; }
    }
}
