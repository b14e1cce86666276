/*
 * One-way Avalonia value converter that returns the configured BlockMargin for a property viewer
 * view model whose block number is positive and whose offset is zero. Converting back is not
 * supported and throws.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.Converters
{
	public class MonPropertySelectorBlockMarginConverter : IValueConverter
	{
		public Thickness BlockMargin { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel> pvcm)
			{
				// Block 2 with offset 0 gives BlockMargin; block 0, or offset 3, gives DoNothing,
				// which leaves the target's current value in place.
				return pvcm.BlockNumber > 0 && pvcm.Offset == 0 ? BlockMargin : BindingOperations.DoNothing;
			}
			// Any other kind of value, null included, reports UnsetValue.
			return AvaloniaProperty.UnsetValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
