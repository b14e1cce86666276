// Stand-in for the maker's core library: a role of the server's users.
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Permissions;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Security
{
    /// <summary>
    /// A role: what its users may do with the configuration (flags per area) and what their
    /// clients may do by default with each kind of object. The super role (the administrators'
    /// role) cannot be renamed, deleted or changed.
    /// </summary>
    public class MonRole : MonTextIdObject
    {
        private string _description;
        private MonGeneralPermissions _generalPermissions;
        private MonSecurityPermissions _securityPermissions;
        private MonClientAccessPermissions _securityClientPermissions;
        private MonDevicePermissions _devicePermissions;
        private MonClientAccessPermissions _deviceClientPermissions;
        private MonTagPermissions _tagPermissions;
        private MonClientAccessPermissions _tagClientPermissions;
        private MonTimeSeriesPermissions _timeSeriesPermissions;
        private MonClientAccessPermissions _timeSeriesClientPermissions;
        private MonOpcUaPermissions _opcUaPermissions;
        private MonStorePermissions _storePermissions;
        private MonClientAccessPermissions _storeClientPermissions;
        private MonScriptPermissions _scriptPermissions;
        private MonClientAccessPermissions _scriptClientPermissions;

        [JsonConstructor]
        private MonRole()
        {
        }

        public MonRole(MonTextId id) : base(id)
        {
        }

        public override MonObjectType ObjectType => MonObjectType.Role;

        /// <summary>
        /// True for the super role; kept in the configuration as "IsSuperRole".
        /// </summary>
        [JsonProperty("IsSuperRole", DefaultValueHandling = DefaultValueHandling.Ignore)]
        internal bool SuperRole { get; set; }

        /// <summary>
        /// True when <paramref name="role"/> is the super role.
        /// </summary>
        public static bool IsSuperRole(MonRole role) => role != null && role.SuperRole;

        [Category("*"), MonPropertyMetadata]
        public new MonTextId ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        [Category("*"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        [Category("General"), DisplayName("General"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonGeneralPermissions GeneralPermissions
        {
            get => _generalPermissions;
            set => SetProperty(ref _generalPermissions, value);
        }

        [Category("Security"), DisplayName("Security"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonSecurityPermissions SecurityPermissions
        {
            get => _securityPermissions;
            set => SetProperty(ref _securityPermissions, value);
        }

        [Category("Security"), DisplayName("Users"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonClientAccessPermissions SecurityClientPermissions
        {
            get => _securityClientPermissions;
            set => SetProperty(ref _securityClientPermissions, value);
        }

        [Category("Devices"), DisplayName("Devices"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonDevicePermissions DevicePermissions
        {
            get => _devicePermissions;
            set => SetProperty(ref _devicePermissions, value);
        }

        [Category("Devices"), DisplayName("Devices"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonClientAccessPermissions DeviceClientPermissions
        {
            get => _deviceClientPermissions;
            set => SetProperty(ref _deviceClientPermissions, value);
        }

        [Category("Tags"), DisplayName("Tags"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonTagPermissions TagPermissions
        {
            get => _tagPermissions;
            set => SetProperty(ref _tagPermissions, value);
        }

        [Category("Tags"), DisplayName("Tags"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonClientAccessPermissions TagClientPermissions
        {
            get => _tagClientPermissions;
            set => SetProperty(ref _tagClientPermissions, value);
        }

        [Category("Time Series"), DisplayName("Time Series"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonTimeSeriesPermissions TimeSeriesPermissions
        {
            get => _timeSeriesPermissions;
            set => SetProperty(ref _timeSeriesPermissions, value);
        }

        [Category("Time Series"), DisplayName("Time Series"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonClientAccessPermissions TimeSeriesClientPermissions
        {
            get => _timeSeriesClientPermissions;
            set => SetProperty(ref _timeSeriesClientPermissions, value);
        }

        [Category("OPC UA"), DisplayName("OPC UA"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonOpcUaPermissions OpcUaPermissions
        {
            get => _opcUaPermissions;
            set => SetProperty(ref _opcUaPermissions, value);
        }

        [Category("Stores"), DisplayName("Stores"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonStorePermissions StorePermissions
        {
            get => _storePermissions;
            set => SetProperty(ref _storePermissions, value);
        }

        [Category("Stores"), DisplayName("Stores"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonClientAccessPermissions StoreClientPermissions
        {
            get => _storeClientPermissions;
            set => SetProperty(ref _storeClientPermissions, value);
        }

        [Category("Scripts"), DisplayName("Scripts"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonScriptPermissions ScriptPermissions
        {
            get => _scriptPermissions;
            set => SetProperty(ref _scriptPermissions, value);
        }

        [Category("Scripts"), DisplayName("Scripts"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonClientAccessPermissions ScriptClientPermissions
        {
            get => _scriptClientPermissions;
            set => SetProperty(ref _scriptClientPermissions, value);
        }
    }
}
