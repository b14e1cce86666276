// Stand-in for the maker's core library: a role granted to a user.
using System;
using System.Linq;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Security
{
    /// <summary>
    /// Link from a user to one of the roles of the same security manager, kept under the role's
    /// stamp. In the configuration the link is the role's id; it is resolved to the role object on
    /// use once the user belongs to a security manager.
    /// </summary>
    public class MonUserRole : MonTrackingObject, IMonUniqueObject<MonStampId>
    {
        private readonly MonStampId _unresolvedId = new MonStampId(MonObjectStamp.New());
        private readonly MonTextId _roleId;
        private MonRole _role;

        public MonUserRole(MonRole role)
        {
            _role = role ?? throw new ArgumentNullException(nameof(role));
        }

        /// <summary>
        /// A link known by the role's id only (as read from the configuration).
        /// </summary>
        public MonUserRole(MonTextId roleId)
        {
            _roleId = roleId ?? throw new ArgumentNullException(nameof(roleId));
        }

        public override MonObjectType ObjectType => MonObjectType.Item;

        /// <summary>
        /// The granted role; null while the role id cannot be resolved.
        /// </summary>
        public MonRole Role
        {
            get
            {
                // Resolved again by id when the role held is not one of the user's manager (loaded
                // or moved into another manager).
                if (GetParent()?.GetParent() is MonSecurityManager manager && _role?.GetParent() != manager)
                {
                    var id = _role?.ID ?? _roleId;
                    _role = manager.Roles.FirstOrDefault(x => x.ID == id) ?? _role;
                }

                return _role;
            }
        }

        /// <summary>
        /// Id of the granted role as the configuration keeps it.
        /// </summary>
        public MonTextId RoleId => Role?.ID ?? _roleId;

        /// <summary>
        /// The role's stamp (a placeholder of its own while the role is unresolved). Not settable.
        /// </summary>
        public MonStampId ID
        {
            get => Role != null ? MonStampId.CreateFrom(Role) : _unresolvedId;
            set => throw new NotSupportedException("The id of a role link follows its role.");
        }

        public override MonIdBase GetId() => ID;
    }
}
