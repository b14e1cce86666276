// Stand-in for the maker's core library: value converters of tags and time series.
using System.ComponentModel;
using Briretec.Mos.Core.Converters;
using Briretec.Mos.Core.DataTypes;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// An object (tag, time series) whose values pass through an optional value converter.
    /// </summary>
    public interface IMonValueConverterOwner : INotifyPropertyChanged
    {
        /// <summary>
        /// The converter held by the object (a tracked object), or null.
        /// </summary>
        IMonValueConverterPrototype ValueConverter { get; }

        /// <summary>
        /// Data type of the values the converter receives; null when unknown.
        /// </summary>
        MonDataType ConvertedDataType { get; }

        /// <summary>
        /// Replaces the converter by a copy of the prototype (one undoable step).
        /// </summary>
        void SetValueConverter(IMonValueConverterPrototype prototype);

        /// <summary>
        /// Removes the converter.
        /// </summary>
        void ResetValueConverter();
    }
}
