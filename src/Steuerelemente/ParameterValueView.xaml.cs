/*
 * A WPF user control that loads its XAML layout and exposes a bindable integer ItemIndex and
 * boolean EnabledStyle, plus a read-only Teststring property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media.Animation;

using HERMES.Interface;

namespace ValdeMex.Steuerelemente
{
    /// <summary>
    /// Interaction logic for ParameterValueView.xaml
    /// </summary>
    public partial class ParameterValueView : UserControl
    {
        public ParameterValueView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A plain CLR property with no change notification; every read returns the fixed text
        /// "test".
        /// </summary>
        public string Teststring
        {
            get
            {
                return "test";
            }
        }

        /// <summary>
        /// No metadata is given, so an unset ItemIndex reads 0.
        /// </summary>
        public static readonly DependencyProperty ItemIndexProperty =
            DependencyProperty.Register("ItemIndex", typeof(int), typeof(ParameterValueView));
        public int ItemIndex
        {
            get { return (int)GetValue(ItemIndexProperty); }
            set { SetValue(ItemIndexProperty, value); }
        }


        /// <summary>
        /// Also registered without metadata, so it defaults to false.
        /// </summary>
        public static readonly DependencyProperty EnabledStyleProperty =
            DependencyProperty.Register("EnabledStyle", typeof(bool), typeof(ParameterValueView));
        public bool EnabledStyle
        {
            get { return (bool)GetValue(EnabledStyleProperty); }
            set { SetValue(EnabledStyleProperty, value); }
        }
    }
}
