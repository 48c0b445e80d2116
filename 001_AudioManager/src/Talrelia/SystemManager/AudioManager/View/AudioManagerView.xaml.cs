/*
 * Code-behind for the audio manager user control. It keeps its view model as the DataContext, so
 * XAML bindings and the ViewModel property always refer to the same object.
 */
using System.Windows;
using System.Windows.Controls;
using Talrelia.MVVM;
using Talrelia.SystemManager.AudioManager.ViewModel;
using Talrelia.CALExtensions;

namespace Talrelia.SystemManager.AudioManager.View
{
    /// <summary>
    /// Interaction logic for AudioManagerView.xaml
    /// </summary>
    public partial class AudioManagerView : UserControl, IAudioManagerView
    {
        public AudioManagerView()
        {
            InitializeComponent();
        }

        #region IAudioManagerView Members

        public IAudioManagerViewModel ViewModel
        {
            // Returns null when the DataContext is unset or holds anything other than an
            // IAudioManagerViewModel.
            get { return DataContext as IAudioManagerViewModel; }
            set { DataContext = (object)value; }
        }

        #endregion
    }
}
