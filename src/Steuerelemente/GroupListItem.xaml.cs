/*
 * A WPF user control with no code-behind logic; the constructor only builds its visual tree from
 * the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using HERMES.Interface;

namespace ValdeMex.Steuerelemente
{
    /// <summary>
    /// Interaktionslogik für GroupListItem.xaml
    /// </summary>
    public partial class GroupListItem : UserControl
    {
        public GroupListItem()
        {
            InitializeComponent();
        }
    }
}
