namespace Briretec.Mos.Administrator.Mvvm.MessageBox.Model
{
    /// <summary>
    /// The button a message box was closed with; None when the window was closed otherwise.
    /// </summary>
    public enum MonMessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
