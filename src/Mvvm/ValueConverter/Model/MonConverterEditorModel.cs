/*
 * Immutable input for the converter editor: the converter prototype to edit, possibly null, and
 * the data type of the converted value.
 */
using Briretec.Mos.Core.Converters;
using Briretec.Mos.Core.DataTypes;
using System;

namespace Briretec.Mos.Administrator.Mvvm.ValueConverter.Model
{
	public class MonConverterEditorModel
	{
		public MonConverterEditorModel(IMonValueConverterPrototype converter, MonDataType convertedDataType)
		{
			this.Converter = converter;
			this.ConvertedDataType = convertedDataType;
		}

		public IMonValueConverterPrototype Converter { get; }

		public MonDataType ConvertedDataType { get; }
	}
}
