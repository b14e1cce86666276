// Stand-in for the maker's client library: runtime information of the server manager.
using System;

namespace Briretec.Mos.Core.ServerManagement.Runtime
{
    /// <summary>
    /// The server's device id (what licences are bound to) and its installed licences.
    /// </summary>
    public class MonRuntimeServerManagerInfo : MonRuntimeInfo
    {
        public string DeviceId { get; set; }

        public MonLicenseInfo[] Licenses { get; set; } = Array.Empty<MonLicenseInfo>();
    }
}
