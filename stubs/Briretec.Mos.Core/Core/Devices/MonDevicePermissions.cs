// Stand-in for the maker's core library: what a role may do with devices.
using System;

namespace Briretec.Mos.Core.Devices
{
    /// <summary>
    /// Permissions of a role on devices.
    /// </summary>
    [Flags]
    public enum MonDevicePermissions : long
    {
        None = 0,
        Create = 1,
        Delete = 2,
        Modify = 4,
        All = -1
    }
}
