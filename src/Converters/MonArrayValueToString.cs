/*
 * Avalonia converter that shows an array as text and parses that text back into an array. Convert
 * passes any array to MonStringUtils.ArrayToString with "[", "]" and ";". Any other value becomes
 * its ToString text, and null stays null. ConvertBack parses with the same three strings.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Converters
{
	public class MonArrayValueToString : IValueConverter
	{
		/// <summary>
		/// Only Convert reads this flag, and ConvertBack passes no flag to TryParseArray.
		/// </summary>
		public bool UseArrayMarkers
		{
			set;
			get;
		} = true;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is Array arrayValue)
			{
				return MonStringUtils.ArrayToString(arrayValue, UseArrayMarkers, "[", "]", ";");
			}
			else
			{
				if (value == null)
				{
					return null;
				}

				return value.ToString();
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is string arrayString))
			{
				throw new NotSupportedException();
			}

			if (MonStringUtils.TryParseArray(arrayString, out Array array, "[", "]", ";"))
			{
				return array;
			}
			else
			{
				// Text that TryParseArray rejects is written back unchanged as a string, not
				// reported as an error.
				return arrayString;
			}
		}
	}
}
