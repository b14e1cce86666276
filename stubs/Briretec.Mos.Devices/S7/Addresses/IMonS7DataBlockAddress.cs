// Stand-in for the maker's device library: S7 data addresses.
namespace Briretec.Mos.Devices.S7.Addresses
{
    /// <summary>
    /// An address in a data block.
    /// </summary>
    public interface IMonS7DataBlockAddress : IMonS7DataAddress
    {
        /// <summary>Number of the data block (1-65535).</summary>
        ushort DbNumber { get; set; }
    }
}
