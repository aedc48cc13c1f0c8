// Stand-in for the Ixberex framework (in-house): StringHelper (compact numbers, Roman numerals) and DateFormatHelper.
using System;
using System.Globalization;
using System.Text;

namespace Ixberex
{
    public static class StringHelper
    {
        private static readonly string[] s_Units = { "", "K", "M", "B", "T" };

        // Compact text: "999", "1.23K", "45.6M", "123B", "3.4T", then "aa", "ab" ... "zz", e-notation beyond.
        // Digits are cut, not rounded, so a value never shows the next unit's 1000.
        public static string MinifyFormat(this double value)
        {
            if (value < 0)
            {
                return "-" + MinifyFormat(-value);
            }
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
            if (value <= float.MaxValue)
            {
                // A float arrives a little off its decimal (5.1f as 5.0999999...): it is read back as that decimal.
                value = double.Parse(((float)value).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
            int unit = 0;
            double mantissa = value;
            while (mantissa >= 1000 && unit < s_Units.Length + 26 * 26 - 1)
            {
                mantissa /= 1000;
                unit++;
            }
            if (mantissa >= 1000)
            {
                return value.ToString("0.##E+0", CultureInfo.InvariantCulture);
            }
            int decimals = mantissa < 10 ? 2 : mantissa < 100 ? 1 : 0;
            double scale = Math.Pow(10, decimals);
            double cut = Math.Floor(mantissa * scale + 1e-9) / scale;
            return cut.ToString("0.##", CultureInfo.InvariantCulture) + UnitName(unit);
        }

        private static string UnitName(int unit)
        {
            if (unit < s_Units.Length)
            {
                return s_Units[unit];
            }
            int n = unit - s_Units.Length;
            return new string(new[] { (char)('a' + n / 26), (char)('a' + n % 26) });
        }

        public static string GetRomaNum(int number)
        {
            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] symbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            var sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                while (number >= values[i])
                {
                    sb.Append(symbols[i]);
                    number -= values[i];
                }
            }
            return sb.ToString();
        }
    }

    public static class DateFormatHelper
    {
        // "mm:ss" below an hour, else "hh:mm:ss" (hours may pass 24).
        public static string FormatTime(int seconds)
        {
            return FormatRemainTime(seconds);
        }

        public static string FormatRemainTime(long seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            long hours = seconds / 3600;
            long minutes = seconds / 60 % 60;
            long secs = seconds % 60;
            if (hours > 0)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", hours, minutes, secs);
            }
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", minutes, secs);
        }
    }
}
