// Stand-in for the maker's core library: settings of group actions.
using System.ComponentModel;
using Briretec.Mos.Core.Common.History;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Group action settings for objects whose history clients may read (page "History").
    /// </summary>
    public abstract class MonHistoryObjectGroupActionSettings : MonTypedValueObjectGroupActionSettings
    {
        private bool _modifyHistoryAccessRights;
        private MonHistoryAccessRights _historyAccessRights;

        [Category("History")]
        [DisplayName("Modify history access rights")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool ModifyHistoryAccessRights
        {
            get => _modifyHistoryAccessRights;
            set => SetProperty(ref _modifyHistoryAccessRights, value);
        }

        [Category("History")]
        [DisplayName("History Access Rights")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonHistoryAccessRights HistoryAccessRights
        {
            get => _historyAccessRights;
            set => SetProperty(ref _historyAccessRights, value);
        }

        public override bool CanPerform() => base.CanPerform() || ModifyHistoryAccessRights;
    }
}
