// Stand-in for the maker's core library: data stores that record time series.
using System;
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.TimeSeries;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Stores
{
    /// <summary>
    /// Base of the store kinds. The address text forms are those of the address prototypes:
    /// "Hash(&lt;uuid&gt;)" for a hash address, "Path" for a path address and the key itself for
    /// a custom address; a kind returns null from the factory of an address it does not support.
    /// </summary>
    public abstract class MonStoreProviderBase : MonTextIdObject, IMonStoreProvider
    {
        /// <summary>Prefix of the text form of hash addresses.</summary>
        public const string HASH_PREFIX = "Hash(";

        /// <summary>Text form of path addresses.</summary>
        public const string PATH_TEXT = "Path";

        private string _comment;

        protected MonStoreProviderBase(MonTextId id) : base(id)
        {
        }

        public override MonObjectType ObjectType => MonObjectType.StoreProvider;

        /// <summary>
        /// Marker the server counts stores by.
        /// </summary>
        [JsonProperty("$kind")]
        public string JsonKind => "store";

        [Category("General")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Comment
        {
            get => _comment;
            set => SetProperty(ref _comment, value);
        }

        /// <summary>
        /// A new hash address, or null when the store has none.
        /// </summary>
        protected abstract IMonStoreAddressPrototype CreateHashAddress(Guid uuid, MonPrototypeSettings settings);

        /// <summary>
        /// A new custom address with the key, or null when the store has none.
        /// </summary>
        protected abstract IMonStoreAddressPrototype CreateCustomAddress(string key, MonPrototypeSettings settings);

        /// <summary>
        /// A new path address, or null when the store has none.
        /// </summary>
        protected abstract IMonStoreAddressPrototype CreatePathAddress(MonPrototypeSettings settings);

        public virtual IMonStoreAddressPrototype ParseAddress(MonTimeSeries timeSeries, string text, MonPrototypeSettings settings)
        {
            var trimmed = (text ?? string.Empty).Trim();
            IMonStoreAddressPrototype result;
            if (trimmed.StartsWith(HASH_PREFIX, StringComparison.OrdinalIgnoreCase) && trimmed.EndsWith(")"))
            {
                var inner = trimmed.Substring(HASH_PREFIX.Length, trimmed.Length - HASH_PREFIX.Length - 1);
                if (!Guid.TryParse(inner, out var uuid))
                {
                    throw new FormatException($"\"{inner}\" is not a valid hash.");
                }

                result = CreateHashAddress(uuid, settings);
            }
            else if (string.Equals(trimmed, PATH_TEXT, StringComparison.OrdinalIgnoreCase))
            {
                result = CreatePathAddress(settings);
            }
            else
            {
                result = CreateCustomAddress(trimmed, settings);
            }

            return result ?? throw new FormatException($"\"{trimmed}\" is not an address the store '{ID}' supports.");
        }
    }
}
