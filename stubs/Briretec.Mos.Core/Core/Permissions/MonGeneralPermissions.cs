// Stand-in for the maker's core library: configuration permissions of a role.
using System;

namespace Briretec.Mos.Core.Permissions
{
    /// <summary>
    /// What members of a role may do with the server as a whole. Read as long by the role editor (one check box per bit).
    /// </summary>
    [Flags]
    public enum MonGeneralPermissions : long
    {
        None = 0,
        ViewStatus = 1,
        ViewEventLog = 2,
        RestartServer = 4,
        ManageLicenses = 8,
        DownloadConfiguration = 16,
        UploadConfiguration = 32
    }
}
