using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel
{
    /// <summary>
    /// Collection item whose model owns a value converter (tags, time series).
    /// </summary>
    public interface IMonValueConverterOwnerCollectionItemViewModel<out TModel> : IMonKnownViewModel<TModel>
    {
    }
}
