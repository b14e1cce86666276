/*
 * Holds one typed address prototype and exposes the properties every connector address shares:
 * connector type, address type, data type and qualifier. Subclasses add their own fields the same
 * way, writing through to the prototype and raising the change.
 */
using System.ComponentModel;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Stores.DataConnectors;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model
{
    /// <summary>
    /// Shared part of the connector address models: each property reads and writes the wrapped
    /// prototype and raises its change, so the property viewer edits the prototype directly.
    /// </summary>
    public abstract class MonConnectorAddressModelBase<TPrototype> : ReactiveObject, IMonConnectorAddressModel, IMonCommonConnectorAddress
        where TPrototype : IMonSpecificConnectorAddressPrototype
    {
        protected MonConnectorAddressModelBase(TPrototype prototype)
        {
            Prototype = prototype;
        }

        /// <summary>
        /// Protected, so only subclasses reach the typed prototype; other code gets it through
        /// GetAddress.
        /// </summary>
        protected TPrototype Prototype { get; }

        public MonConnectorType ConnectorType => Prototype.ConnectorType;

        public MonConnectorAddressType AddressType => Prototype.AddressType;

        [Category("Address")]
        [DisplayName("Data Type")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Order = 100)]
        public MonDataType DataType
        {
            // Reached through IMonCommonConnectorAddress, which the type constraint does not
            // include; a prototype without that interface throws InvalidCastException here.
            get => ((IMonCommonConnectorAddress)Prototype).DataType;
            set
            {
                ((IMonCommonConnectorAddress)Prototype).DataType = value;
                this.RaisePropertyChanged();
            }
        }

        [Category("Address")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Order = 101)]
        public MonConnectorAddressQualifier Qualifier
        {
            get => Prototype.Qualifier;
            set
            {
                Prototype.Qualifier = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Returns the wrapped instance itself, so every edit made through this model is already in
        /// it.
        /// </summary>
        public IMonDataAddressPrototype GetAddress() => Prototype;
    }
}
