using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RalteTec.WpfForm.PublicClass.BindConverter
{
    /// <summary>
    /// Shows an element for an invalid entry (IsValid == 0), such as the "path missing" button of
    /// a work folder, and collapses it otherwise.
    /// </summary>
    public class InvalidToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int isValid && isValid == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
