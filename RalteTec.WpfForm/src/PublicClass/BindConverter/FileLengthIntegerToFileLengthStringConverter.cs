/*
 * Turns a byte count into a short size string with a B, KB, MB or GB suffix for one-way WPF
 * binding, dividing by 1024 per unit step.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RalteTec.WpfForm.PublicClass.BindConverter
{
    class FileLengthIntegerToFileLengthStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int count = 0;
            double size;
            // Any value whose ToString parses as an invariant-culture floating-point number is
            // accepted; null or unparsable input gives "".
            if (double.TryParse(value?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out size))
            {
                string s = size.ToString(CultureInfo.InvariantCulture);
                // There are at most three divisions, so GB is the largest unit and larger sizes
                // remain in GB. For example, 1536 becomes 1.5 with count 1, giving "1.5KB".
                for (int i = 0; i < 3; i++)
                {
                    if (size < 1024)
                    {
                        break;
                    }
                    size /= 1024;
                    count++;
                }
                if (count == 0)
                {
                    s = KeepTwoDecimalPlaceString(size) + "B";
                }
                else if (count == 1)
                {
                    s = KeepTwoDecimalPlaceString(size) + "KB";
                }
                else if (count == 2)
                {
                    s = KeepTwoDecimalPlaceString(size) + "MB";
                }
                else if (count == 3)
                {
                    s = KeepTwoDecimalPlaceString(size) + "GB";
                }
                return s;
            }
            else
            {
                return "";
            }
        }
        private string KeepTwoDecimalPlaceString(double value)
        {
            // The "0.##" format rounds to at most two decimals and drops trailing zeros: 1.5 gives
            // "1.5", 2.0 gives "2" and 1.996 gives "2".
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
