// Stand-in for the maker's interaction library: the body of an error answer of the server.
namespace Briretec.Mos.Interactions
{
    /// <summary>
    /// Readable reason the server gives with an error status.
    /// </summary>
    public class MonErrorResponse
    {
        public string Message { get; set; }
    }
}
