namespace Briretec.Mos.Administrator.Mvvm.Common
{
    /// <summary>
    /// Whether clipboard data was copied or cut.
    /// </summary>
    public enum MonClipboardOperation
    {
        Copy,
        Cut
    }
}
