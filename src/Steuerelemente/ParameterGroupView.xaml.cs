/*
 * A WPF user control that loads its XAML layout and exposes two bindable dependency properties, an
 * integer ItemIndex and a boolean EnabledStyle, for the markup or its host to set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media.Animation;

using HERMES.Interface;

namespace ValdeMex.Steuerelemente
{
    /// <summary>
    /// Interaction logic for ParameterGroupView.xaml
    /// </summary>
    public partial class ParameterGroupView : UserControl
    {
        public ParameterGroupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so an unset ItemIndex reads 0 and no change callback runs
        /// when it is set.
        /// </summary>
        public static readonly DependencyProperty ItemIndexProperty =
            DependencyProperty.Register("ItemIndex", typeof(int), typeof(ParameterGroupView));
        public int ItemIndex
        {
            get { return (int)GetValue(ItemIndexProperty); }
            set { SetValue(ItemIndexProperty, value); }
        }


        /// <summary>
        /// Also registered without metadata, so an unset EnabledStyle reads false.
        /// </summary>
        public static readonly DependencyProperty EnabledStyleProperty =
            DependencyProperty.Register("EnabledStyle", typeof(bool), typeof(ParameterGroupView));
        public bool EnabledStyle
        {
            get { return (bool)GetValue(EnabledStyleProperty); }
            set { SetValue(EnabledStyleProperty, value); }
        }
    }
}
