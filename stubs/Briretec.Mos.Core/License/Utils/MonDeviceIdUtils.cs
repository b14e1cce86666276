// Stand-in for the maker's licensing library: the device id of this machine.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Briretec.Mos.License.Utils
{
    /// <summary>
    /// Derives the id licences are bound to from the machine.
    /// </summary>
    public static class MonDeviceIdUtils
    {
        /// <summary>
        /// SHA-256 of the machine name and the sorted MAC addresses, as a <see cref="MonDeviceId"/>.
        /// </summary>
        public static MonDeviceId GetLocalDeviceId()
        {
            var macs = NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(m => m.Length > 0 && m.Trim('0').Length > 0)
                .OrderBy(m => m, StringComparer.Ordinal);
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + string.Join("|", macs)));
            return new MonDeviceId(Convert.ToHexString(hash));
        }
    }
}
