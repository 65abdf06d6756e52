/*
 * A WPF user control that loads its XAML layout and exposes a Content dependency property of type
 * object for bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.DataVisualization.Charting;

using HERMES.Interface;

namespace ValdeMex.Steuerelemente
{
    /// <summary>
    /// Interaktionslogik für ZpDaySelectionItem.xaml
    /// </summary>
    public partial class ZpDaySelectionItem : UserControl
    {
        public ZpDaySelectionItem()
        {
            InitializeComponent();
        }

        public static DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(ZpDaySelectionItem));
        /// <summary>
        /// Hides the inherited ContentControl.Content; values set through a ZpDaySelectionItem
        /// reference are stored in the ContentProperty declared here.
        /// </summary>
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
    }
}
