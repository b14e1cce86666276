// Stand-in for the maker's store library: connector channels.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// A connection with a secret (password or token), set through the secret editor.
    /// </summary>
    public interface IMonCommonSecureDriver
    {
        string Password { get; set; }
    }
}
