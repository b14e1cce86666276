namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    /// <summary>
    /// Kind of node identifier an OPC UA client address is edited as.
    /// </summary>
    public enum MonOpcUaClientDataAddressType
    {
        Numeric,
        String,
        Guid,
        Opaque
    }
}
