// Stand-in for the maker's device library: IEC 60870 settings.
namespace Briretec.Mos.Devices.IEC60870
{
    /// <summary>
    /// Size of the information object address field.
    /// </summary>
    public enum MonSizeOfIOA
    {
        OneOctet = 1,
        TwoOctets = 2,
        ThreeOctets = 3
    }
}
