/*
 * Repeats one bound value as an array of anonymous items, each carrying the value as Data and its
 * position as Index; the converter parameter, an int or numeric string, sets how many, and
 * converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelritro.Mobile.LorlaRex
{
    public class OneToManyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int copies = 0;

            if (parameter is int integerParameter)
            {
                copies = integerParameter;
            }
            else
            {
                if (parameter is string stringParameter)
                {
                    int.TryParse(stringParameter, out copies);
                }
            }

            if (copies > 0)
            {
                var dataArray = new object[copies];
                // A parameter of "3" yields three items, with Index 0, 1 and 2.
                for (var i = 0; i < copies; i++) dataArray[i] = new {Data = value, Index = i};

                return dataArray;
            }

            // Zero, negative, missing or unparseable counts still yield a single item with Index
            // 0.
            return new[] {new {Data = value, Index = 0}};
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
