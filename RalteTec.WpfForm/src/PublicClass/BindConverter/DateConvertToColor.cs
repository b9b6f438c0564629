/*
 * Chooses the day-number brush for a WPF calendar day button, painting Saturday and Sunday red
 * only while the button is idle and using dark gray otherwise.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RalteTec.WpfForm.PublicClass.BindConverter
{
    public class DateConvertToColor : IValueConverter
    {
        public object Convert(object values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a CalendarDayButton whose DataContext is a DateTime; any
            // other value makes these casts throw.
            CalendarDayButton calendarDayButton = (CalendarDayButton)values;
            DateTime dt = (DateTime)calendarDayButton.DataContext;
            // A hovered, selected or blacked-out day falls through to the gray brush, so weekend
            // red shows only in the idle state.
            if (!calendarDayButton.IsMouseOver && !calendarDayButton.IsSelected && !calendarDayButton.IsBlackedOut)
            {
                if (dt.DayOfWeek == System.DayOfWeek.Saturday || dt.DayOfWeek == System.DayOfWeek.Sunday)
                {
                    return new SolidColorBrush(Color.FromArgb(255, 255, 47, 47));
                }
            }
            return new SolidColorBrush(Color.FromArgb(255, 51, 51, 51));
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
