// Stand-in for the maker's core library: client access given to one role on one object.
using System;
using System.ComponentModel;
using System.Linq;
using Briretec.Common.Infrastructure.Errors;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Permissions;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Security
{
    /// <summary>
    /// One entry of an object's client access (<see cref="IMonLocalClientAccessObject"/>): a role
    /// and what its clients may do with the object, kept under the role's stamp. In the
    /// configuration the role is its id ("Role"), resolved through the context on first use.
    /// </summary>
    public class MonLocalClientAccessInfo : MonTrackingObject, IMonSummaryTrackingObject, IMonUniqueObject<MonStampId>,
        IMonCommonLocalClientAccessInfo
    {
        private readonly MonStampId _unresolvedId = new MonStampId(MonObjectStamp.New());
        private MonTextId _roleId;
        private MonRole _role;
        private MonClientAccessPermissions _permissions;

        [JsonConstructor]
        private MonLocalClientAccessInfo(MonTextId role, MonClientAccessPermissions permissions)
        {
            _roleId = role;
            _permissions = permissions;
        }

        public MonLocalClientAccessInfo(MonRole role)
        {
            _role = role ?? throw new ArgumentNullException(nameof(role));
        }

        public override MonObjectType ObjectType => MonObjectType.Item;

        /// <summary>
        /// The role the entry is for; null while its id does not name a role of the context.
        /// </summary>
        [JsonIgnore]
        public MonRole Role
        {
            get
            {
                if (_role == null && _roleId != null && Context?.SecurityManager is { } manager)
                    _role = manager.Roles.FirstOrDefault(x => x.ID == _roleId);

                return _role;
            }
        }

        [JsonProperty("Role")]
        private MonTextId RoleJson => _role?.ID ?? _roleId;

        [JsonProperty, Category("Permissions"), MonPropertyMetadata]
        public MonClientAccessPermissions Permissions
        {
            get => _permissions;
            set => SetProperty(ref _permissions, value);
        }

        /// <summary>
        /// The role's stamp (a placeholder of its own while the role is unresolved). Not settable.
        /// </summary>
        [JsonIgnore]
        public MonStampId ID
        {
            get => Role != null ? MonStampId.CreateFrom(Role) : _unresolvedId;
            set => throw new NotSupportedException("The id of a client access entry follows its role.");
        }

        public override MonIdBase GetId() => ID;

        /// <summary>
        /// Adds a new entry for <paramref name="role"/> to an object's entries: the implementation
        /// of <see cref="IMonLocalClientAccessObject.CreatePermission"/>.
        /// </summary>
        public static MonLocalClientAccessInfo AddTo(MonChildCollection<MonStampId, MonLocalClientAccessInfo> collection, MonRole role)
        {
            if (role == null) throw new ArgumentNullException(nameof(role));
            if (MonRole.IsSuperRole(role)) throw new ArgumentException("The super role always has every permission.");
            if (collection.Any(x => x.Role == role)) throw new DuplicateIdException(role.ID);
            var info = new MonLocalClientAccessInfo(role);
            collection.Add(info);
            return info;
        }
    }
}
