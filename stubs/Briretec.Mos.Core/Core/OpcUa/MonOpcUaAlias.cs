// Stand-in for the maker's core library: an alias of the OPC UA server.
using System.ComponentModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.OpcUa
{
    /// <summary>
    /// An extra name under which the OPC UA server publishes an object of the configuration (a tag,
    /// an expression), numbered by its id.
    /// </summary>
    public class MonOpcUaAlias : MonTrackingObject, IMonSummaryTrackingObject, IMonUniqueObject<MonNumericId>
    {
        private MonNumericId _id;
        private string _name;
        private string _target;

        [JsonConstructor]
        private MonOpcUaAlias()
        {
        }

        public MonOpcUaAlias(MonNumericId id)
        {
            _id = id;
        }

        public override MonObjectType ObjectType => MonObjectType.OpcUaAlias;

        [JsonProperty, Category("Alias"), MonPropertyMetadata]
        public MonNumericId ID
        {
            get => _id;
            set
            {
                if (value == null) throw new System.ArgumentNullException(nameof(value));
                if (value != _id && OwnerCollection is IMonIdLookup lookup && lookup.ContainsId(value))
                    throw new System.ArgumentException($"An alias with the id {value} already exists.");
                SetProperty(ref _id, value);
            }
        }

        /// <summary>
        /// The name clients browse and read.
        /// </summary>
        [JsonProperty, Category("Alias"), MonPropertyMetadata]
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        /// Path of the published object as text, e.g. "Group1.Tag1".
        /// </summary>
        [JsonProperty, Category("Alias"), MonPropertyMetadata]
        public string Target
        {
            get => _target;
            set => SetProperty(ref _target, value);
        }

        public override MonIdBase GetId() => ID;
    }
}
