// Stand-in for the maker's core library: settings of group actions.
using System.ComponentModel;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Group action settings for objects holding a typed value: the data type and the strict
    /// conversion (page "General").
    /// </summary>
    public abstract class MonTypedValueObjectGroupActionSettings : MonClientPermissionGroupActionSettings
    {
        private bool _modifyDataType;
        private MonDataType _dataType = MonDataType.Double;
        private bool _modifyIsStrict;
        private bool _isStrict;

        [Category("General")]
        [DisplayName("Modify data type")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 1)]
        public bool ModifyDataType
        {
            get => _modifyDataType;
            set => SetProperty(ref _modifyDataType, value);
        }

        [Category("General")]
        [DisplayName("Data Type")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Order = 2)]
        public MonDataType DataType
        {
            get => _dataType;
            set => SetProperty(ref _dataType, value);
        }

        [Category("General")]
        [DisplayName("Modify strict conversion")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 3)]
        public bool ModifyIsStrict
        {
            get => _modifyIsStrict;
            set => SetProperty(ref _modifyIsStrict, value);
        }

        /// <summary>
        /// Written values are converted strictly to the data type (no rounding, no truncation).
        /// </summary>
        [Category("General")]
        [DisplayName("Strict conversion")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 4)]
        public bool IsStrict
        {
            get => _isStrict;
            set => SetProperty(ref _isStrict, value);
        }

        public override bool CanPerform() => base.CanPerform() || ModifyDataType || ModifyIsStrict;
    }
}
