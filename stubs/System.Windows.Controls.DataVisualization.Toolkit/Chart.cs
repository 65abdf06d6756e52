// Stand-in for the chart renderer of the WPF toolkit (not the real assembly): the chart holds the
// series that the screens bind as its items and draws no plot.
using System.Collections;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class Chart : ItemsControl
    {
    }

    public class AreaSeries : FrameworkElement
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(AreaSeries));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string IndependentValuePath { get; set; }
        public string DependentValuePath { get; set; }
    }
}
