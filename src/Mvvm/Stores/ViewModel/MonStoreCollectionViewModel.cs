/*
 * Lists a store manager's providers as editable items by giving the base collection view model its
 * item source, its item view model factory and an adapter built around the manager.
 */
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.Stores;

namespace Briretec.Mos.Administrator.Mvvm.Stores.ViewModel
{
    public class MonStoreCollectionViewModel : MonUniversalContextCollectionViewModel<MonStoreDocumentViewModel, MonStoreItemViewModel, MonStoreManager, IMonStoreProvider, MonStoreProviderAdapter>
    {
        public MonStoreCollectionViewModel(MonStoreDocumentViewModel bound)
            : base(bound)
        {
        }

        protected override IEnumerable<IMonStoreProvider> GetItems()
        {
            // The manager's StoreProviders collection is returned directly, so the list shows
            // whatever that collection holds when the base asks for it.
            return Model.StoreProviders;
        }

        protected override MonStoreItemViewModel CreateItemViewModel()
        {
            return new MonStoreItemViewModel();
        }

        protected override bool DefaultIsEditable => true;

        protected override MonStoreProviderAdapter CreateAdapter(MonStoreManager model)
        {
            return new MonStoreProviderAdapter(model);
        }

    }
}
