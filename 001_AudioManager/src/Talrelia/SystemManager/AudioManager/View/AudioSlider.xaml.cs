using System.Windows;
using System.Windows.Controls;

namespace Talrelia.SystemManager.AudioManager.View
{
    /// <summary>
    /// Interaction logic for AudioSlider.xaml
    /// </summary>
    public partial class AudioSlider : UserControl
    {
        public AudioSlider()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered under the names Maximum, Minimum, Ticks and Value, but the CLR properties
        /// below are auto-properties that never call GetValue or SetValue.
        /// </summary>
        public static readonly DependencyProperty MaxProperty = 
            DependencyProperty.Register("Maximum", typeof (int), typeof (AudioSlider));

        public static readonly DependencyProperty MinProperty = 
            DependencyProperty.Register("Minimum", typeof (int), typeof (AudioSlider));

        /// <summary>
        /// Ticks is typed as string here, unlike the double array in AudioControlViewModel.
        /// </summary>
        public static readonly DependencyProperty TicksProperty = 
            DependencyProperty.Register("Ticks", typeof (string), typeof (AudioSlider));

        public static readonly DependencyProperty ValueProperty = 
            DependencyProperty.Register("Value", typeof (int), typeof (AudioSlider));

        public int Maximum
        {
            get; set;
        }

        public int Minimum
        {
            get; set;
        }

        public string Ticks
        {
            get; set;
        }

        public int Value
        {
            get; set;
        }
    }
}
