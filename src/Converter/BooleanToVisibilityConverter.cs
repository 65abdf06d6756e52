/*
 * Maps a bool to WPF Visibility for data bindings. True gives Visible, while false, null or any
 * non-bool value gives Collapsed, so the element takes no layout space.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace ValdeMex.Converter
{
    class BooleanToVisibilityConverter : IValueConverter
    {
        #region Public State Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
            { 
                return Visibility.Visible; 
            }
            else
                return Visibility.Collapsed;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Visible converts back to true; Hidden, Collapsed and non-Visibility values all
            // give false.
            if (value is Visibility && (Visibility)value == Visibility.Visible)
            {
                return true;
            }
            else
                return false;
        }

        #endregion
    }
}
