/*
 * Collection item view model for a single store; it wraps an IMonStoreProvider.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.Stores;

namespace Briretec.Mos.Administrator.Mvvm.Stores.ViewModel
{
    public class MonStoreItemViewModel : MonContextCollectionItem<IMonStoreProvider>
    {
    }
}
