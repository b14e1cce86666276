// Stand-in for the maker's store library: REST stores.
namespace Briretec.Mos.Stores.Rest
{
    /// <summary>
    /// The writable settings of a REST store edited by dedicated editors.
    /// </summary>
    public interface IMonCommonRestStoreProvider
    {
        MonHttpHeaderMap HttpHeader { get; set; }

        /// <summary>
        /// Secret or token the message script may put into the request.
        /// </summary>
        string SecretString { get; set; }

        /// <summary>
        /// Script that builds the request body from a sample.
        /// </summary>
        string MessageScript { get; set; }
    }
}
