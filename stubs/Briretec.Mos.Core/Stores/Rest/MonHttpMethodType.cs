// Stand-in for the maker's store library: REST store.
namespace Briretec.Mos.Stores.Rest
{
    /// <summary>
    /// HTTP method a REST store sends its samples with.
    /// </summary>
    public enum MonHttpMethodType
    {
        Post,
        Put
    }
}
