/*
 * A WPF user control that loads its XAML layout and exposes a bindable Content dependency property
 * of type object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using HERMES.Interface;

namespace ValdeMex.Steuerelemente
{
    /// <summary>
    /// Interaktionslogik für HomeListItem.xaml
    /// </summary>
    public partial class HomeListItem : UserControl
    {
        public HomeListItem()
        {
            InitializeComponent();
        }

        public static DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(HomeListItem));
        /// <summary>
        /// Hides the inherited ContentControl.Content, so values set through a HomeListItem
        /// reference go to the property registered here.
        /// </summary>
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
    }
}
