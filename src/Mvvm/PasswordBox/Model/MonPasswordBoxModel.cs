namespace Briretec.Mos.Administrator.Mvvm.PasswordBox.Model
{
    /// <summary>
    /// Model of the password box; the entered password lives in the view model until the dialog
    /// closes.
    /// </summary>
    public class MonPasswordBoxModel
    {
    }
}
