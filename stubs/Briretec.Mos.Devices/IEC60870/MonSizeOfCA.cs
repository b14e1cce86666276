// Stand-in for the maker's device library: IEC 60870 settings.
namespace Briretec.Mos.Devices.IEC60870
{
    /// <summary>
    /// Size of the common address field.
    /// </summary>
    public enum MonSizeOfCA
    {
        OneOctet = 1,
        TwoOctets = 2
    }
}
