/*
 * A WPF user control whose code-behind only loads its XAML markup; all appearance and behaviour
 * come from that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using System.Windows.Controls.DataVisualization.Charting;

namespace ValdeMex.Steuerelemente
{
    /// <summary>
    /// Interaktionslogik für AreaSeries.xaml
    /// </summary>
    public partial class AreaSeries : UserControl
    {
        public AreaSeries()
        {
            InitializeComponent();
        }
    }
}
