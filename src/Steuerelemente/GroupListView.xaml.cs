/*
 * A WPF user control whose code adds nothing beyond construction; its constructor loads the
 * XAML-defined layout, which holds all further behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media.Animation;

using HERMES.Interface;

namespace ValdeMex.Steuerelemente
{
    /// <summary>
    /// Interaction logic for GroupListView.xaml
    /// </summary>
    public partial class GroupListView : UserControl
    {
        public GroupListView()
        {
            InitializeComponent();
        }
    }
}
