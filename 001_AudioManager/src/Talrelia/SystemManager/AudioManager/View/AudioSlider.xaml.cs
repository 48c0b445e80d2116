/*
 * User control whose Maximum, Minimum, Ticks and Value are registered as dependency properties, so
 * bindings in XAML can drive it. Each CLR property only forwards to GetValue or SetValue, so
 * nothing here validates, clamps or orders the values.
 */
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
        /// Registered under the names Maximum, Minimum, Ticks and Value; the CLR properties below
        /// read and write these dependency properties, which the bindings use.
        /// </summary>
        public static readonly DependencyProperty MaxProperty = 
            DependencyProperty.Register("Maximum", typeof (int), typeof (AudioSlider));

        public static readonly DependencyProperty MinProperty = 
            DependencyProperty.Register("Minimum", typeof (int), typeof (AudioSlider));

        /// <summary>
        /// Ticks is stored as a string, while AudioControlViewModel exposes a double array under
        /// the same name, so anything bound between them has to bridge the two types.
        /// </summary>
        public static readonly DependencyProperty TicksProperty = 
            DependencyProperty.Register("Ticks", typeof (string), typeof (AudioSlider));

        public static readonly DependencyProperty ValueProperty = 
            DependencyProperty.Register("Value", typeof (int), typeof (AudioSlider));

        /// <summary>
        /// The getter casts straight to int. With no default metadata registered, an unset int
        /// property reads as 0.
        /// </summary>
        public int Maximum
        {
            get { return (int)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        /// <summary>
        /// With no default metadata, an unset Ticks reads as null.
        /// </summary>
        public string Ticks
        {
            get { return (string)GetValue(TicksProperty); }
            set { SetValue(TicksProperty, value); }
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
