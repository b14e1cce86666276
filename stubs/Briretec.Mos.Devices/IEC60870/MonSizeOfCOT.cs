// Stand-in for the maker's device library: IEC 60870 settings.
namespace Briretec.Mos.Devices.IEC60870
{
    /// <summary>
    /// Size of the cause of transmission field.
    /// </summary>
    public enum MonSizeOfCOT
    {
        OneOctet = 1,
        TwoOctets = 2
    }
}
