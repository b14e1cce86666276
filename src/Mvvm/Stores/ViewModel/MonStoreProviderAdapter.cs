/*
 * Adapts a store manager to the generic context-collection adapter so collection views can list,
 * create, copy and delete its store providers. Each operation forwards to a matching manager
 * method, and the adapter adds no fields beyond the model handed to the base constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Stores;

namespace Briretec.Mos.Administrator.Mvvm.Stores.ViewModel
{
    public class MonStoreProviderAdapter : MonUniversalContextCollectionAdapter<MonStoreManager, IMonStoreProvider>
    {
        public MonStoreProviderAdapter(MonStoreManager model) : base(model)
        {
        }

        public override string GetNameTemplate()
        {
            return "DataStore";
        }

        /// <summary>
        /// ToArray copies the providers, so the caller gets a snapshot that later changes to the
        /// manager's collection do not affect.
        /// </summary>
        public override IEnumerable<IMonStoreProvider> GetItems()
        {
            return Model.StoreProviders.ToArray();
        }

        /// <summary>
        /// Returns null when the parameter is not a Type, which includes null. Otherwise the
        /// manager builds a provider of that type under newId.
        /// </summary>
        public override IMonStoreProvider CreateItem(MonTextId newId, object parameter)
        {
            return !(parameter is Type type) ? null : Model.CreateStoreProvider(newId, type);
        }

        public override void DeleteItems(IList<IMonStoreProvider> oldItems)
        {
            Model.DeleteStoreProviders(oldItems);
        }

        public override void DeleteSpan(int index, int count)
        {
            Model.DeleteDataStores(index, count);
        }

        public override IList<IMonStoreProvider> CopyItems(MonTextId[] newIds, MonStrongPath[] paths)
        {
            return Model.CopyStoreProviders(newIds, paths);
        }

        /// <summary>
        /// The copy overloads differ only in how the sources are chosen, by paths or by a span, and
        /// both pass the new ids through unchanged.
        /// </summary>
        public override IList<IMonStoreProvider> CopyItems(MonTextId[] newIds, int index, int count)
        {
            return Model.CopyDataStores(newIds, index, count);
        }

        public override bool ContainsId(MonTextId id)
        {
            // The cast needs the manager to implement the internal hierarchical node interface,
            // otherwise it throws InvalidCastException.
            return ((IMonHierarchicalNodeInternal<MonTextId, IMonStoreProvider>)Model).Collection.ContainsId(id);
        }
    }
}
