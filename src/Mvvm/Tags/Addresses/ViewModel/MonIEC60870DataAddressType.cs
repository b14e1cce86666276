namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    /// <summary>
    /// Direction of an IEC 60870 address: values sent by the station or commands sent to it.
    /// </summary>
    public enum MonIEC60870DataAddressType
    {
        Monitor,
        Control
    }
}
