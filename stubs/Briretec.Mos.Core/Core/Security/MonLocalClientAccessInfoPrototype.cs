// Stand-in for the maker's core library: client access to give to one role in a group action.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Permissions;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Security
{
    /// <summary>
    /// Detached description of a client access entry (role by path, permissions), applied by a
    /// group action to every object it modifies.
    /// </summary>
    public class MonLocalClientAccessInfoPrototype : IMonCommonLocalClientAccessInfo
    {
        private MonClientAccessPermissions _permissions;

        [JsonConstructor]
        private MonLocalClientAccessInfoPrototype(MonWeakPath rolePath, MonClientAccessPermissions permissions)
        {
            RolePath = rolePath;
            _permissions = permissions;
        }

        public MonLocalClientAccessInfoPrototype(MonPrototypeSettings settings, MonRole role)
        {
            if (role == null) throw new ArgumentNullException(nameof(role));
            Settings = settings;
            RolePath = role.GetObjectWeakPath();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [JsonIgnore]
        public MonPrototypeSettings Settings { get; }

        /// <summary>
        /// Path of the role (found again by <see cref="MonPathUtils.FindSimilarObject{T}"/>).
        /// </summary>
        public MonWeakPath RolePath { get; }

        [Category("Permissions"), MonPropertyMetadata]
        public MonClientAccessPermissions Permissions
        {
            get => _permissions;
            set
            {
                if (_permissions == value) return;
                _permissions = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged([CallerMemberName] string name = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
