// Stand-in for the maker's core library: the data stores of a configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Client.ObjectModel;
using Briretec.Mos.Core.ObjectModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Stores
{
    /// <summary>
    /// Holds the data stores of the configuration, unique by id. Every change is tracked as an
    /// undoable step and raises ChildItemsChanged.
    /// </summary>
    public class MonStoreManager : MonTextIdObject, IMonManager, IMonReloadableManager, IMonHierarchicalNodeInternal<MonTextId, IMonStoreProvider>
    {
        private readonly MonChildCollection<MonTextId, IMonStoreProvider> _providers;

        public MonStoreManager() : base(new MonTextId("Stores"))
        {
            _providers = new MonChildCollection<MonTextId, IMonStoreProvider>(this, e => ChildItemsChanged?.Invoke(this, e));
        }

        public event EventHandler<IMonCollectionChangedArgs<IMonStoreProvider>> ChildItemsChanged;

        public override MonObjectType ObjectType => MonObjectType.StoreManager;

        /// <summary>
        /// The stores in list order.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<IMonStoreProvider> StoreProviders => _providers;

        /// <summary>
        /// The stores keyed by id.
        /// </summary>
        [JsonIgnore]
        public MonChildCollection<MonTextId, IMonStoreProvider> Collection => _providers;

        /// <summary>
        /// The stores as the configuration keeps them (loading replaces the list).
        /// </summary>
        [JsonProperty("StoreProviders")]
        private IMonStoreProvider[] StoreProvidersJson
        {
            get => _providers.ToArray();
            set
            {
                _providers.Clear();
                _providers.InsertRange(0, value ?? Array.Empty<IMonStoreProvider>());
            }
        }

        /// <summary>
        /// Creates a store of the given kind (a class implementing <see cref="IMonStoreProvider"/>
        /// with a constructor taking the id) and adds it at the end.
        /// </summary>
        public IMonStoreProvider CreateStoreProvider(MonTextId id, Type providerType)
        {
            if (providerType == null || !typeof(IMonStoreProvider).IsAssignableFrom(providerType) || providerType.IsAbstract)
            {
                throw new ArgumentException($"{providerType} is not a store kind.", nameof(providerType));
            }

            var provider = (IMonStoreProvider)Activator.CreateInstance(providerType, id);
            _providers.Add(provider);
            return provider;
        }

        /// <summary>
        /// Takes over the stores of a newly loaded manager (reload after reconnect or upload).
        /// </summary>
        public void ReplaceContent(IMonManager loaded)
        {
            var other = (MonStoreManager)loaded;
            var providers = other._providers.ToArray();
            other._providers.Clear();
            _providers.Clear();
            _providers.InsertRange(0, providers);
        }

        public void DeleteStoreProviders(IList<IMonStoreProvider> providers) => _providers.RemoveItems(providers);

        public void DeleteDataStores(int index, int count) => _providers.RemoveSpan(index, count);

        /// <summary>
        /// Adds copies of the stores found at <paramref name="paths"/>, named by <paramref name="newIds"/>.
        /// </summary>
        public IList<IMonStoreProvider> CopyStoreProviders(MonTextId[] newIds, MonStrongPath[] paths)
        {
            var sources = paths.Select(p => _providers.FirstOrDefault(x => x.Stamp == p.Stamp)
                                            ?? throw new InvalidOperationException($"The store '{p}' no longer exists.")).ToArray();
            return _providers.AddCopies(newIds, sources);
        }

        /// <summary>
        /// Adds copies of <paramref name="count"/> stores from <paramref name="index"/>, named by <paramref name="newIds"/>.
        /// </summary>
        public IList<IMonStoreProvider> CopyDataStores(MonTextId[] newIds, int index, int count) =>
            _providers.AddCopies(newIds, _providers.GetSpan(index, count));

        MonChildCollection<MonTextId, IMonStoreProvider> IMonHierarchicalNodeInternal<MonTextId, IMonStoreProvider>.Collection => _providers;
    }
}
