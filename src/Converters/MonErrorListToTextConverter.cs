/*
 * One-way Avalonia converter that turns a list of errors into newline-separated text. A non-list
 * input gives an empty string, and ConvertBack always throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia.Data.Converters;

namespace Briretec.Mos.Administrator.Converters
{
	public class MonErrorListToTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is IList errorList)
			{
				// Exception messages come first, then plain strings, and items of other types are
				// dropped. For example, ["a", Exception("b")] gives "b", a newline, then "a".
				var messages = errorList.OfType<Exception>().Select(x => x.Message).Concat(errorList.OfType<string>());
				return string.Join(Environment.NewLine, messages);
			}
			else
			{
				return string.Empty;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
