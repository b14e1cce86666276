// Stand-in for the maker's core library: value converters of tags and time series.
namespace Briretec.Mos.Core.Converters
{
    /// <summary>
    /// A converter between the raw value of a source (device) and the value clients see. Its
    /// <see cref="IMonCommonDisplayTextPresenter.DisplayText"/> is the text <see cref="MonValueConverterParser"/> reads back.
    /// </summary>
    public interface IMonValueConverterPrototype : IMonCommonDisplayTextPresenter
    {
        /// <summary>
        /// Raw value to client value (arrays element by element).
        /// </summary>
        object Convert(object rawValue);

        /// <summary>
        /// Client value to raw value (the inverse of <see cref="Convert"/>).
        /// </summary>
        object ConvertBack(object value);
    }
}
