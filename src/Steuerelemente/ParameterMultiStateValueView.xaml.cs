/*
 * A WPF user control with only a constructor, which builds the control's visual tree from its XAML
 * markup; it declares no properties of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media.Animation;

using HERMES.Interface;

namespace ValdeMex.Steuerelemente
{
    /// <summary>
    /// Interaction logic for ParameterMultiStateValueView.xaml
    /// </summary>
    public partial class ParameterMultiStateValueView : UserControl
    {
        public ParameterMultiStateValueView()
        {
            InitializeComponent();
        }
    }
}
