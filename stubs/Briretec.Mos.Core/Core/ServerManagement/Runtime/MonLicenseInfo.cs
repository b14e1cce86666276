// Stand-in for the maker's client library: one licence installed on the server.
using System;
using Briretec.Mos.License;

namespace Briretec.Mos.Core.ServerManagement.Runtime
{
    /// <summary>
    /// Data of one installed licence. The stand-in server never installs one.
    /// </summary>
    public class MonLicenseInfo
    {
        public string Product { get; set; }

        public DateTime ActivationDate { get; set; }

        public MonActivationId ActivationId { get; set; }

        public MonDeviceId DeviceId { get; set; }

        public string Customer { get; set; }

        public MonEmailAddress Email { get; set; }

        public DateTime EndOfSupport { get; set; }

        public string[] Features { get; set; } = Array.Empty<string>();
    }
}
