namespace Briretec.Mos.Administrator.Mvvm.MessageBox.Model
{
    /// <summary>
    /// The set of standard buttons a message box shows.
    /// </summary>
    public enum MonMessageBoxButton
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }
}
