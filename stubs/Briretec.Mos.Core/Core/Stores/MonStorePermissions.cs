// Stand-in for the maker's store library: role permissions on stores.
namespace Briretec.Mos.Core.Stores
{
    /// <summary>
    /// Configuration rights of a role on data stores (flags; the role editor shows one checkbox per bit).
    /// </summary>
    [System.Flags]
    public enum MonStorePermissions : long
    {
        None = 0,
        Create = 1,
        Delete = 2,
        Modify = 4,
        All = -1
    }
}
