namespace Briretec.Mos.Administrator.Mvvm.Common
{
    /// <summary>
    /// How an editor or selection dialog was closed.
    /// </summary>
    public enum MonEditorDialogResult
    {
        Cancel,
        Ok
    }
}
