// Stand-in for the maker's client library: the server's answer to a licence upload.
using System;

namespace Briretec.Mos.Client.Data
{
    /// <summary>
    /// Per uploaded file (same order): whether it was accepted and the server's message.
    /// </summary>
    public class MonUploadLicenseResponse
    {
        public bool IsOk { get; set; }

        public bool[] States { get; set; } = Array.Empty<bool>();

        public string[] Messages { get; set; } = Array.Empty<string>();
    }
}
