// Stand-in for the maker's core library: a user who may log in to the server.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Security
{
    /// <summary>
    /// A user of the server: name (ID), enabled flag, password hash and granted roles. The server
    /// reads "ID" (or "Id"), "Enabled" and "PasswordHash" at login. The super user cannot be renamed, deleted
    /// or disabled (its editors are locked).
    /// </summary>
    public class MonUser : MonTextIdObject, IMonHierarchicalNodeInternal<MonStampId, MonUserRole>
    {
        private readonly MonChildCollection<MonStampId, MonUserRole> _roles;
        private bool _isEnabled = true;
        private string _passwordHash;

        [JsonConstructor]
        private MonUser()
        {
            _roles = new MonChildCollection<MonStampId, MonUserRole>(this, e => ChildItemsChanged?.Invoke(this, e));
        }

        public MonUser(MonTextId id) : this()
        {
            ID = id;
        }

        public event EventHandler<IMonCollectionChangedArgs<MonUserRole>> ChildItemsChanged;

        public override MonObjectType ObjectType => MonObjectType.User;

        /// <summary>
        /// True for the super user; kept in the configuration as "IsSuperUser".
        /// </summary>
        [JsonProperty("IsSuperUser", DefaultValueHandling = DefaultValueHandling.Ignore)]
        internal bool SuperUser { get; set; }

        /// <summary>
        /// True when <paramref name="user"/> is the super user.
        /// </summary>
        public static bool IsSuperUser(MonUser user) => user != null && user.SuperUser;

        [Category("General"), MonPropertyMetadata]
        public new MonTextId ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        [JsonProperty("Enabled"), Category("General"), DisplayName("Enabled"), MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        /// <summary>
        /// Salted hash of the password (<see cref="MonPasswordHash"/>); null while no password is set.
        /// </summary>
        [JsonProperty]
        public string PasswordHash
        {
            get => _passwordHash;
            private set => SetProperty(ref _passwordHash, value);
        }

        /// <summary>
        /// The granted roles, in the order they were granted.
        /// </summary>
        [JsonIgnore, Category("General"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public IReadOnlyList<MonUserRole> Roles => _roles;

        /// <summary>
        /// The ids of the granted roles as the configuration keeps them (loading replaces the list).
        /// </summary>
        [JsonProperty("Roles")]
        private MonTextId[] RolesJson
        {
            get => _roles.Select(x => x.RoleId).ToArray();
            set
            {
                _roles.Clear();
                _roles.InsertRange(0, (value ?? Array.Empty<MonTextId>()).Select(x => new MonUserRole(x)).ToArray());
            }
        }

        /// <summary>
        /// Sets a new password (stored as its hash only).
        /// </summary>
        public void SetPassword(string password)
        {
            if (string.IsNullOrEmpty(password)) throw new ArgumentException("The password must not be empty.", nameof(password));
            PasswordHash = MonPasswordHash.Create(password);
        }

        /// <summary>
        /// Grants <paramref name="role"/> to the user; nothing happens if it is already granted.
        /// </summary>
        public void GrantRole(MonRole role)
        {
            if (role == null) throw new ArgumentNullException(nameof(role));
            if (_roles.Any(x => x.Role == role)) return;
            _roles.Add(new MonUserRole(role));
        }

        /// <summary>
        /// Takes <paramref name="role"/> away from the user; nothing happens if it is not granted.
        /// </summary>
        public void RevokeRole(MonRole role)
        {
            var link = _roles.FirstOrDefault(x => x.Role == role);
            if (link != null) _roles.Remove(link);
        }

        MonChildCollection<MonStampId, MonUserRole> IMonHierarchicalNodeInternal<MonStampId, MonUserRole>.Collection => _roles;
    }
}
