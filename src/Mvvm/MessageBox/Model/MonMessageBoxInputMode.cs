namespace Briretec.Mos.Administrator.Mvvm.MessageBox.Model
{
    /// <summary>
    /// The input box a message box shows, if any.
    /// </summary>
    public enum MonMessageBoxInputMode
    {
        None,
        SingleLine,
        Multiline,
        Password
    }
}
