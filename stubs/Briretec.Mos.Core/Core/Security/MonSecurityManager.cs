// Stand-in for the maker's core library: the users and roles of a configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Client.ObjectModel;
using Briretec.Mos.Core.ObjectModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Security
{
    /// <summary>
    /// Holds the roles and the users of the configuration (section "Security"), each unique by id.
    /// Every change is tracked as an undoable step and raises ChildItemsChanged of its kind. The
    /// super user and the super role cannot be deleted; their copies are ordinary ones.
    /// </summary>
    public class MonSecurityManager : MonTextIdObject, IMonManager, IMonReloadableManager,
        IMonHierarchicalNodeInternal<MonTextId, MonUser>, IMonHierarchicalNodeInternal<MonTextId, MonRole>
    {
        private readonly MonChildCollection<MonTextId, MonRole> _roles;
        private readonly MonChildCollection<MonTextId, MonUser> _users;
        private EventHandler<IMonCollectionChangedArgs<MonRole>> _rolesChanged;
        private EventHandler<IMonCollectionChangedArgs<MonUser>> _usersChanged;

        public MonSecurityManager() : base(new MonTextId("Security"))
        {
            _roles = new MonChildCollection<MonTextId, MonRole>(this, e => _rolesChanged?.Invoke(this, e));
            _users = new MonChildCollection<MonTextId, MonUser>(this, e => _usersChanged?.Invoke(this, e));
        }

        public override MonObjectType ObjectType => MonObjectType.SecurityManager;

        [JsonIgnore]
        public IEnumerable<MonRole> Roles => _roles;

        [JsonIgnore]
        public IEnumerable<MonUser> Users => _users;

        /// <summary>
        /// The roles as the configuration keeps them (loading replaces the list).
        /// </summary>
        [JsonProperty("Roles", Order = 1)]
        private MonRole[] RolesJson
        {
            get => _roles.ToArray();
            set => Replace(_roles, value);
        }

        /// <summary>
        /// The users as the configuration keeps them (loading replaces the list).
        /// </summary>
        [JsonProperty("Users", Order = 2)]
        private MonUser[] UsersJson
        {
            get => _users.ToArray();
            set => Replace(_users, value);
        }

        #region Users

        /// <summary>
        /// Adds a new enabled user without password and roles.
        /// </summary>
        public MonUser CreateUser(MonTextId id)
        {
            var user = new MonUser(id);
            _users.Add(user);
            return user;
        }

        public void DeleteUsers(IList<MonUser> users)
        {
            if (users.Any(MonUser.IsSuperUser)) throw new InvalidOperationException("The super user cannot be deleted.");
            _users.RemoveItems(users);
        }

        /// <summary>
        /// Deletes <paramref name="count"/> users from <paramref name="index"/>.
        /// </summary>
        public void DeleteUsers(int index, int count) => DeleteUsers(_users.GetSpan(index, count));

        /// <summary>
        /// Adds copies of the users found at <paramref name="paths"/>, named by <paramref name="newIds"/>.
        /// </summary>
        public IList<MonUser> CopyUsers(MonTextId[] newIds, MonStrongPath[] paths) =>
            _users.AddCopies(newIds, FindAll(_users, paths), x => x.SuperUser = false);

        /// <summary>
        /// Adds copies of <paramref name="count"/> users from <paramref name="index"/>, named by <paramref name="newIds"/>.
        /// </summary>
        public IList<MonUser> CopyUsers(MonTextId[] newIds, int index, int count) =>
            _users.AddCopies(newIds, _users.GetSpan(index, count), x => x.SuperUser = false);

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Roles

        /// <summary>
        /// Adds a new role without permissions.
        /// </summary>
        public MonRole CreateRole(MonTextId id)
        {
            var role = new MonRole(id);
            _roles.Add(role);
            return role;
        }

        /// <summary>
        /// Deletes the roles and revokes them from every user, as one undoable step.
        /// </summary>
        public void DeleteRoles(IList<MonRole> roles)
        {
            if (roles.Any(MonRole.IsSuperRole)) throw new InvalidOperationException("The super role cannot be deleted.");
            using (Context?.ChangeTracker?.BeginTransaction(roles.Count == 1 ? $"Delete '{roles[0].ID}'" : $"Delete {roles.Count} roles"))
            {
                foreach (var user in _users)
                {
                    foreach (var role in roles)
                        user.RevokeRole(role);
                }

                _roles.RemoveItems(roles);
            }
        }

        public void DeleteRoles(int index, int count) => DeleteRoles(_roles.GetSpan(index, count));

        public IList<MonRole> CopyRoles(MonTextId[] newIds, MonStrongPath[] paths) =>
            _roles.AddCopies(newIds, FindAll(_roles, paths), x => x.SuperRole = false);

        public IList<MonRole> CopyRoles(MonTextId[] newIds, int index, int count) =>
            _roles.AddCopies(newIds, _roles.GetSpan(index, count), x => x.SuperRole = false);

        #endregion

        /// <summary>
        /// Takes over the roles and users of a freshly loaded manager.
        /// </summary>
        public void ReplaceContent(IMonManager loaded)
        {
            var source = (MonSecurityManager)loaded;
            var roles = source._roles.ToArray();
            var users = source._users.ToArray();
            source._users.Clear();
            source._roles.Clear();
            Replace(_roles, roles);
            Replace(_users, users);
        }

        private static void Replace<T>(MonChildCollection<MonTextId, T> collection, T[] items) where T : MonTextIdObject
        {
            collection.Clear();
            collection.InsertRange(0, items ?? Array.Empty<T>());
        }

        private static T[] FindAll<T>(MonChildCollection<MonTextId, T> collection, MonStrongPath[] paths) where T : MonTextIdObject =>
            paths.Select(p => collection.FirstOrDefault(x => x.Stamp == p.Stamp)
                              ?? throw new InvalidOperationException($"'{p}' no longer exists.")).ToArray();

        event EventHandler<IMonCollectionChangedArgs<MonRole>> IMonHierarchicalNode<MonRole>.ChildItemsChanged
        {
            add => _rolesChanged += value;
            remove => _rolesChanged -= value;
        }

        event EventHandler<IMonCollectionChangedArgs<MonUser>> IMonHierarchicalNode<MonUser>.ChildItemsChanged
        {
            add => _usersChanged += value;
            remove => _usersChanged -= value;
        }

        MonChildCollection<MonTextId, MonRole> IMonHierarchicalNodeInternal<MonTextId, MonRole>.Collection => _roles;

        MonChildCollection<MonTextId, MonUser> IMonHierarchicalNodeInternal<MonTextId, MonUser>.Collection => _users;
    }
}
