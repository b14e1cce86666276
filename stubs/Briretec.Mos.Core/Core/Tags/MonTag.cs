// Stand-in for the maker's core library: tags (named values of a device address).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Briretec.Mos.Core.Common;
using Briretec.Mos.Core.Converters;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Validation;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Tags
{
    /// <summary>
    /// A tag: the value at an address of a device, polled at the update rate, optionally converted
    /// and offered to clients with the given access rights. The device is kept in JSON by its path
    /// and found again in the context when read.
    /// </summary>
    public class MonTag : MonTextIdObject, IMonCommonTypedValueObject, IMonValueConverterOwner, IMonTimeSeriesDataSource, IMonLocalClientAccessObject
    {
        private readonly MonChildCollection<MonStampId, MonLocalClientAccessInfo> _localPermissions;
        private EventHandler<IMonCollectionChangedArgs<MonLocalClientAccessInfo>> _localPermissionsChanged;
        private IMonDeviceBase _device;
        private MonWeakPath _devicePath;
        private IMonDataAddressBase _dataAddress;
        private MonDataType _dataType;
        private bool _isStrict;
        private int _updateRate = 1000;
        private string _comment;
        private IMonValueConverterPrototype _valueConverter;
        private MonTagAccessRights _accessRights = MonTagAccessRights.ReadWrite;
        private MonChangeTrigger _changeTrigger = MonChangeTrigger.StatusValue;

        public MonTag(MonTextId id) : base(id)
        {
            _localPermissions = new MonChildCollection<MonStampId, MonLocalClientAccessInfo>(this, e => _localPermissionsChanged?.Invoke(this, e));
        }

        public override MonObjectType ObjectType => MonObjectType.Tag;

        /// <summary>
        /// Marker the server counts tags by.
        /// </summary>
        [JsonProperty("$kind")]
        public string JsonKind => "tag";

        [Category("General")]
        [DisplayName("Name")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 0)]
        public new MonTextId ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        /// <summary>
        /// The device the tag reads; null when none or when the device no longer exists.
        /// </summary>
        [Category("General")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Order = 1)]
        [JsonIgnore]
        public IMonDeviceBase Device
        {
            get
            {
                if (_device != null && ((IMonTrackingObject)_device).Context != null && ((IMonTrackingObject)_device).Context == Context)
                {
                    return _device;
                }
                // Not found yet (just loaded or copied) or the device was deleted: look it up by path.
                _device = Context == null ? null : _devicePath?.FindSimilarObject<IMonDeviceBase>(Context);
                return _device;
            }
            set
            {
                _devicePath = value == null ? null : ((IMonTrackingObject)value).GetObjectWeakPath();
                SetProperty(ref _device, value);
            }
        }

        /// <summary>
        /// Path of the device in the configuration (kept up to date while the device is found).
        /// </summary>
        [JsonProperty("DevicePath")]
        private MonWeakPath DevicePath
        {
            get => Device != null ? ((IMonTrackingObject)Device).GetObjectWeakPath() : _devicePath;
            set => _devicePath = value;
        }

        /// <summary>
        /// Where the value is on the device; changed through <see cref="SetDataAddress"/>.
        /// </summary>
        [Category("General")]
        [DisplayName("Address")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Order = 2)]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IMonDataAddressBase DataAddress
        {
            get => _dataAddress;
            private set
            {
                if (SetProperty(ref _dataAddress, value))
                {
                    OnPropertyChanged(nameof(ConvertedDataType));
                }
            }
        }

        /// <summary>
        /// Data type clients see; null uses the address's data type.
        /// </summary>
        [Category("General")]
        [DisplayName("Data Type")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 3)]
        public MonDataType DataType
        {
            get => _dataType;
            set
            {
                if (SetProperty(ref _dataType, value))
                {
                    OnPropertyChanged(nameof(ConvertedDataType));
                }
            }
        }

        /// <summary>
        /// True: values that do not fit the data type exactly are refused instead of rounded.
        /// </summary>
        [Category("General")]
        [DisplayName("Strict")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 4)]
        public bool IsStrict
        {
            get => _isStrict;
            set => SetProperty(ref _isStrict, value);
        }

        /// <summary>
        /// Polling period in milliseconds.
        /// </summary>
        [Category("General")]
        [DisplayName("Update Rate")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 5)]
        [MonRangeValidation(10, 86400000)]
        public int UpdateRate
        {
            get => _updateRate;
            set
            {
                MonPropertyValidation.Validate(this, nameof(UpdateRate), value);
                SetProperty(ref _updateRate, value);
            }
        }

        [Category("General")]
        [DisplayName("Access")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 6)]
        public MonTagAccessRights AccessRights
        {
            get => _accessRights;
            set => SetProperty(ref _accessRights, value);
        }

        [Category("General")]
        [DisplayName("Change Trigger")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 7)]
        public MonChangeTrigger ChangeTrigger
        {
            get => _changeTrigger;
            set => SetProperty(ref _changeTrigger, value);
        }

        [Category("General")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 8)]
        public string Comment
        {
            get => _comment;
            set => SetProperty(ref _comment, value);
        }

        /// <summary>
        /// Converter from the device's value to the value clients see; changed through
        /// <see cref="SetValueConverter"/>.
        /// </summary>
        [Category("General")]
        [DisplayName("Converter")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Order = 9)]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IMonValueConverterPrototype ValueConverter
        {
            get => _valueConverter;
            private set => SetProperty(ref _valueConverter, value);
        }

        /// <summary>
        /// Data type of the values before conversion: the address's, else the tag's.
        /// </summary>
        [JsonIgnore]
        public MonDataType ConvertedDataType => DataAddress?.DataType ?? DataType;

        /// <summary>
        /// A tag may leave its data type to the address.
        /// </summary>
        [JsonIgnore]
        public bool IsRequired => false;

        /// <summary>
        /// Sets a copy of the address prototype (one undoable step).
        /// </summary>
        public void SetDataAddress(IMonDataAddressPrototype prototype)
        {
            if (prototype == null)
            {
                ResetDataAddress();
                return;
            }
            if (prototype is not MonTrackingObject tracked || prototype is not IMonDataAddressBase)
            {
                throw new ArgumentException("The address cannot be held by a tag.", nameof(prototype));
            }
            DataAddress = (IMonDataAddressBase)tracked.CloneObject();
        }

        public void ResetDataAddress() => DataAddress = null;

        public void SetValueConverter(IMonValueConverterPrototype prototype)
        {
            if (prototype == null)
            {
                ResetValueConverter();
                return;
            }
            if (prototype is not MonTrackingObject tracked)
            {
                throw new ArgumentException("The converter cannot be held by a tag.", nameof(prototype));
            }
            ValueConverter = (IMonValueConverterPrototype)tracked.CloneObject();
        }

        public void ResetValueConverter() => ValueConverter = null;

        [JsonIgnore, Category("Permissions"), DisplayName("Permissions"), MonPropertyMetadata]
        public MonLocalClientAccessInfo[] LocalPermissions => _localPermissions.ToArray();

        [JsonProperty("LocalPermissions")]
        private MonLocalClientAccessInfo[] LocalPermissionsJson
        {
            get => _localPermissions.ToArray();
            set
            {
                _localPermissions.Clear();
                _localPermissions.InsertRange(0, value ?? Array.Empty<MonLocalClientAccessInfo>());
            }
        }

        event EventHandler<IMonCollectionChangedArgs<MonLocalClientAccessInfo>> IMonHierarchicalNode<MonLocalClientAccessInfo>.ChildItemsChanged
        {
            add => _localPermissionsChanged += value;
            remove => _localPermissionsChanged -= value;
        }

        public MonLocalClientAccessInfo CreatePermission(MonRole role) => MonLocalClientAccessInfo.AddTo(_localPermissions, role);

        public void DeletePermissions(IList<MonLocalClientAccessInfo> permissions) => _localPermissions.RemoveItems(permissions);

        public void DeletePermissions(int index, int count) => _localPermissions.RemoveSpan(index, count);
    }
}
