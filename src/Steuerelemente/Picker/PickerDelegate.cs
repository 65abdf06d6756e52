/*
 * Declares handler signatures for the picker controls' selection-changed routed events. Each takes
 * the sender and its own event-args type.
 */
using System.Windows;

namespace ValdeMex.Steuerelemente.Picker
{
    /// <summary>
    /// The sender-plus-args shape lets these delegates serve as handler types for routed events.
    /// </summary>
    public delegate void DateSelectedChangedEventHandler(object sender, DateSelectedChangedRoutedEventArgs e);
    public delegate void TimeSelectedChangedEventHandler(object sender, TimeSelectedChangedRoutedEventArgs e);
    public delegate void EEpSelectedChangedEventHandler(object sender, EEpSelectedChangedRoutedEventArgs e);
    public delegate void EEpSingleSelectedChangedEventHandler(object sender, EEpSingleSelectedChangedRoutedEventArgs e);
    public delegate void ZpTimeSelectedChangedEventHandler(object sender, ZpTimeSelectedChangedRoutedEventArgs e);
    public delegate void SelectedTextChangedEventHandler(object sender, SelectedTextChangedRoutedEventArgs e);
    public delegate void IpSelectedChangedEventHandler(object sender, IpSelectedChangedRoutedEventArgs e);

}
