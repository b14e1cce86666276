using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.StoreAddresses;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Editor of the store address of a time series, shown by the time series address window.
    /// </summary>
    public interface IMonTimeSeriesAddressEditorViewModel : IMonViewModelBase
    {
        /// <summary>
        /// The chosen address, or null when no kind is chosen (the store then chooses one).
        /// </summary>
        IMonStoreAddressPrototype GetResult();
    }
}
