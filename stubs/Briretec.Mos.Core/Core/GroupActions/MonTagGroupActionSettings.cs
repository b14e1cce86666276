// Stand-in for the maker's core library: settings of group actions.
using System.ComponentModel;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Changes applied to every tag of a tag group (the group applies them).
    /// </summary>
    public class MonTagGroupActionSettings : MonConverterGroupActionSettings
    {
        private bool _modifyDevice;
        private MonStrongPath _devicePath;
        private bool _modifyUpdateRate;
        private int _updateRate = 1000;
        private bool _modifyAccessRights;
        private MonTagAccessRights _accessRights;
        private bool _modifyChangeTrigger;
        private MonChangeTrigger _changeTrigger;

        [Category("General")]
        [DisplayName("Modify device")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 11)]
        public bool ModifyDevice
        {
            get => _modifyDevice;
            set => SetProperty(ref _modifyDevice, value);
        }

        /// <summary>
        /// The device the tags get; null detaches them from their device.
        /// </summary>
        [Category("General")]
        [DisplayName("Device")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Order = 12)]
        public MonStrongPath DevicePath
        {
            get => _devicePath;
            set => SetProperty(ref _devicePath, value);
        }

        [Category("General")]
        [DisplayName("Modify update rate")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 13)]
        public bool ModifyUpdateRate
        {
            get => _modifyUpdateRate;
            set => SetProperty(ref _modifyUpdateRate, value);
        }

        /// <summary>
        /// Milliseconds between two reads of the device.
        /// </summary>
        [Category("General")]
        [DisplayName("Update Rate, ms")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 14)]
        [MonRangeValidation(1, int.MaxValue)]
        public int UpdateRate
        {
            get => _updateRate;
            set
            {
                Infrastructure.Validation.MonPropertyValidation.Validate(this, nameof(UpdateRate), value);
                SetProperty(ref _updateRate, value);
            }
        }

        [Category("General")]
        [DisplayName("Modify access rights")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 15)]
        public bool ModifyAccessRights
        {
            get => _modifyAccessRights;
            set => SetProperty(ref _modifyAccessRights, value);
        }

        [Category("General")]
        [DisplayName("Access Rights")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 16)]
        public MonTagAccessRights AccessRights
        {
            get => _accessRights;
            set => SetProperty(ref _accessRights, value);
        }

        [Category("General")]
        [DisplayName("Modify change trigger")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 17)]
        public bool ModifyChangeTrigger
        {
            get => _modifyChangeTrigger;
            set => SetProperty(ref _modifyChangeTrigger, value);
        }

        [Category("General")]
        [DisplayName("Change Trigger")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 18)]
        public MonChangeTrigger ChangeTrigger
        {
            get => _changeTrigger;
            set => SetProperty(ref _changeTrigger, value);
        }

        public override bool CanPerform() =>
            base.CanPerform() || ModifyDevice || ModifyUpdateRate || ModifyAccessRights || ModifyChangeTrigger;
    }
}
