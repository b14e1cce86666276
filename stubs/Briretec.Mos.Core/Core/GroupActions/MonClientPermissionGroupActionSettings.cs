// Stand-in for the maker's core library: settings of group actions.
using System;
using System.ComponentModel;
using System.Linq;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Group action settings with the local client permissions (page "Permissions").
    /// </summary>
    public abstract class MonClientPermissionGroupActionSettings : MonGroupActionSettingsBase, IMonClientPermissionGroupActionSettings
    {
        private bool _modifyPermissions;
        private bool _resetPermissions;
        private MonLocalClientAccessInfoPrototype[] _clientPermissions;

        [Category("Permissions")]
        [DisplayName("Modify permissions")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool ModifyPermissions
        {
            get => _modifyPermissions;
            set => SetProperty(ref _modifyPermissions, value);
        }

        /// <summary>
        /// Removes all present permissions of each object before the new ones are given.
        /// </summary>
        [Category("Permissions")]
        [DisplayName("Remove present permissions first")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool ResetPermissions
        {
            get => _resetPermissions;
            set => SetProperty(ref _resetPermissions, value);
        }

        [Category("Permissions")]
        [DisplayName("Permissions")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonLocalClientAccessInfoPrototype[] ClientPermissions
        {
            get => _clientPermissions;
            set => SetProperty(ref _clientPermissions, value);
        }

        public override bool CanPerform() => ModifyPermissions;

        /// <summary>
        /// Gives <paramref name="target"/> the chosen permissions (when <see cref="ModifyPermissions"/>):
        /// an entry per role, replacing the permissions of an entry the object already has for that
        /// role. Roles that no longer exist are skipped.
        /// </summary>
        public void ApplyPermissions(IMonLocalClientAccessObject target)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            if (!ModifyPermissions) return;
            if (ResetPermissions && target.LocalPermissions?.Length > 0)
                target.DeletePermissions(target.LocalPermissions.ToList());
            foreach (var prototype in ClientPermissions ?? Array.Empty<MonLocalClientAccessInfoPrototype>())
            {
                var role = prototype.RolePath?.FindSimilarObject<MonRole>(target.Context);
                if (role == null) continue;
                var id = MonStampId.CreateFrom(role);
                var info = target.LocalPermissions?.FirstOrDefault(x => x.ID == id) ?? target.CreatePermission(role);
                info.Permissions = prototype.Permissions;
            }
        }
    }
}
