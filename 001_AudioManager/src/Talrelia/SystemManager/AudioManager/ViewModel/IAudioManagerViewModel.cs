/*
 * Exposes the view this view model drives; the module resolves it to place in the tabbed region.
 */
using Talrelia.SystemManager.AudioManager.View;

namespace Talrelia.SystemManager.AudioManager.ViewModel
{
    public interface IAudioManagerViewModel
    {
        IAudioManagerView View { get; }
    }
}
