// Stand-in for the maker's core library: configuration permissions of a role.
using System;

namespace Briretec.Mos.Core.Permissions
{
    /// <summary>
    /// What members of a role may do with users and roles. Read as long by the role editor (one check box per bit).
    /// </summary>
    [Flags]
    public enum MonSecurityPermissions : long
    {
        None = 0,
        ViewUsers = 1,
        EditUsers = 2,
        ViewRoles = 4,
        EditRoles = 8
    }
}
