// Stand-in for the maker's device library: S7 data addresses.
namespace Briretec.Mos.Devices.S7.Addresses
{
    /// <summary>
    /// Memory area of an S7 controller an address points into.
    /// </summary>
    public enum MonS7MemoryType
    {
        DataBlock,
        Input,
        Merker,
        Output
    }
}
