// Stand-in for the maker's core library: configuration permissions of a role.
using System;

namespace Briretec.Mos.Core.Permissions
{
    /// <summary>
    /// What members of a role may do with the OPC UA server settings and aliases. Read as long by the role editor (one check box per bit).
    /// </summary>
    [Flags]
    public enum MonOpcUaPermissions : long
    {
        None = 0,
        View = 1,
        Edit = 2
    }
}
