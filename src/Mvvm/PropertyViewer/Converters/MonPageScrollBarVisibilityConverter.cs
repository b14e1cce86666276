using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia.Controls.Primitives;
using Avalonia.Data.Converters;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.Converters
{
	/// <summary>
	/// Vertical scroll bar of a property page from its rows: a page with a stretching row fits itself
	/// to the height it gets, any other page scrolls when its editors do not fit.
	/// </summary>
	public class MonPageScrollBarVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is IEnumerable<MonPropertyRowViewModel> rows && rows.Any(x => x.Height.IsStar)
				? ScrollBarVisibility.Disabled
				: ScrollBarVisibility.Auto;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
