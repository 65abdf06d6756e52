using System;
using System.Windows;

namespace ValdeMex.Steuerelemente.Picker
{
    /// <summary>
    /// Carries the previous and new date for a date-selection routed event.
    /// </summary>
    public class DateSelectedChangedRoutedEventArgs : RoutedEventArgs
    {
        public DateTime NewDate { get; set; }
        public DateTime OldDate { get; set; }

        public DateSelectedChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }
    }

    /// <summary>
    /// Carries the previous and new time for a time-selection routed event.
    /// </summary>
    public class TimeSelectedChangedRoutedEventArgs : RoutedEventArgs
    {
        public TimeSpan NewTime { get; set; }
        public TimeSpan OldTime { get; set; }

        public TimeSelectedChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }
    }

    /// <summary>
    /// Carries the previous and new EEP byte for an EEP-selection routed event.
    /// </summary>
    public class EEpSelectedChangedRoutedEventArgs : RoutedEventArgs
    {
        public byte NewEEp { get; set; }
        public byte OldEEp { get; set; }

        public EEpSelectedChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }
    }

    /// <summary>
    /// Carries the previous and new address for an IP-selection routed event.
    /// </summary>
    public class IpSelectedChangedRoutedEventArgs : RoutedEventArgs
    {
        public KwlIpAdr NewIp { get; set; }
        public KwlIpAdr OldIp { get; set; }

        public IpSelectedChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }
    }
}
