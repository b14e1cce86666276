// Stand-in for the maker's core library: configuration permissions of a role.
using System;

namespace Briretec.Mos.Core.Permissions
{
    /// <summary>
    /// What members of a role may do with the data stores of the configuration. Read as long by the role editor (one check box per bit).
    /// </summary>
    [Flags]
    public enum MonStorePermissions : long
    {
        None = 0,
        View = 1,
        Create = 2,
        Edit = 4,
        Delete = 8
    }
}
