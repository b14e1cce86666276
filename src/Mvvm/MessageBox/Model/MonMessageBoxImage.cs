namespace Briretec.Mos.Administrator.Mvvm.MessageBox.Model
{
    /// <summary>
    /// The status icon a message box shows.
    /// </summary>
    public enum MonMessageBoxImage
    {
        None,
        Error,
        Question,
        Exclamation,
        Asterisk
    }
}
