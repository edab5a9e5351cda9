using System;
using System.Globalization;
using Xamarin.Forms;

namespace LorreNor.Model
{
    public class TankVolumeConverter : IValueConverter
    {
        /// <summary>
        /// Shared by every converter instance; changing it switches the unit for all bindings at
        /// once. Only "m3" and "t" are handled, anything else converts to 0.
        /// </summary>
        public static string cur_unit = "m3";
        /// <summary>
        /// Density used for the tonne conversion in both directions.
        /// </summary>
        protected static float lng_density = 0.42f;
        
        /// <summary>
        /// Divides by 1000 in both branches, e.g. 52000 becomes 52 in "m3" and 52000 * 0.42 / 1000
        /// = 21.84 in "t". The value must already be a boxed long, or the cast throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only int and long targets are accepted, and the "t" branch is converted to the target.
            if (targetType != typeof(int) && targetType != typeof(long))
            {
                throw new InvalidOperationException("The target must be a int or long!");
            }

            switch (cur_unit)
            {
                case "m3":
                    // Integer division, so 52999 yields 52 and the remainder is dropped.
                    return (long) value / 1000;
                case "t":
                    return System.Convert.ChangeType((long) value * lng_density / 1000d, targetType);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Inverse of Convert: 21 in "t" gives 21 * 1000 / 0.42 = 50000, returned as the target
        /// type. The value may come back as an int, since the bound properties are ints.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(int) && targetType != typeof(long))
            {
                throw new InvalidOperationException("The target must be a int or long!");
            }

            switch (cur_unit)
            {
                case "m3":
                    return System.Convert.ToInt64(value) * 1000;
                case "t":
                    return System.Convert.ChangeType(System.Convert.ToInt64(value) * 1000 / lng_density, targetType);
                default:
                    return 0;
            }
        }
    }
}
