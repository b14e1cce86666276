// Stand-in for the maker's client library: a configuration downloaded from the server.
namespace Briretec.Mos.Client.Data
{
    /// <summary>
    /// The server's configuration file as bytes (UTF-8 JSON).
    /// </summary>
    public class MonDownloadConfigResponse
    {
        public byte[] Data { get; set; }
    }
}
