/*
 * Event data for a routed event about a changed time, carrying the TimeSpan before and after the
 * change as settable properties.
 */
using System;
using System.Windows;

namespace ValdeMex.Steuerelemente.Picker
{
    public class ZpTimeSelectedChangedRoutedEventArgs : RoutedEventArgs
    {

        public TimeSpan NewTime { get; set; }
        public TimeSpan OldTime { get; set; }

        public ZpTimeSelectedChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }
    }

}
