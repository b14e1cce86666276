/*
 * Avalonia converter between a uint array and dotted OID text with a leading dot, so {1, 3, 6}
 * becomes ".1.3.6". ConvertBack returns parse failures as a BindingNotification error instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace Briretec.Mos.Administrator.Converters
{
    public class MonOidToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is uint[] oids))
            {
                return null;
            }

            // Every element is prefixed with a dot, and an empty array gives an empty string.
            // Input that is not a uint[] gives null.
            return oids.Aggregate(string.Empty, (current, u) => current + $".{u}");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value?.ToString();

            try
            {
                // Null, empty or whitespace text becomes an error notification through the catch
                // below.
                if (string.IsNullOrWhiteSpace(text))
                {
                    throw new ArgumentException("Input text can't be empty");
                }

                var collection = new List<uint>();

                // Only an empty first piece is skipped, so "1.3.6" and ".1.3.6" both parse.
                // ".1..3" and ".1.3." fail because their empty pieces do not parse as uint.
                string[] split = text.Split('.');
                for (var i = 0; i < split.Length; i++)
                {
                    string currentText = split[i];

                    // Skip the first item. It should be empty
                    if (i == 0 && split[i] == string.Empty)
                    {
                        continue;
                    }

                    if (uint.TryParse(currentText, out uint u))
                    {
                        collection.Add(u);
                    }
                    else
                    {
                        throw new ArgumentException("Input text does not match the OID format");
                    }
                }

                return collection.ToArray();
            }
            catch (Exception e)
            {
                return new Avalonia.Data.BindingNotification(e, Avalonia.Data.BindingErrorType.Error);
            }
        }
    }
}
