// Stand-in for the maker's core library: OPC UA server settings.
namespace Briretec.Mos.Core.OpcUa
{
    /// <summary>
    /// What OPC UA clients may do with the server's own objects.
    /// </summary>
    public enum MonServerObjectsAccessMode
    {
        NotAllowed,
        ReadOnly,
        ReadWrite
    }
}
