using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PasswordBox.Model;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PasswordBox.ViewModel
{
    /// <summary>
    /// Asks for a new password twice; the dialog can complete once both entries match and are not
    /// empty.
    /// </summary>
    public class MonPasswordBoxViewModel : MonViewModelBase<MonPasswordBoxModel>
    {
        private string _password = string.Empty;
        private string _confirmPassword = string.Empty;

        public string Password
        {
            get => _password;
            set
            {
                this.RaiseAndSetIfChanged(ref _password, value);
                this.RaisePropertyChanged(nameof(IsConfirmed));
                this.RaisePropertyChanged(nameof(Error));
            }
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                this.RaiseAndSetIfChanged(ref _confirmPassword, value);
                this.RaisePropertyChanged(nameof(IsConfirmed));
                this.RaisePropertyChanged(nameof(Error));
            }
        }

        /// <summary>
        /// True when the password is not empty and typed the same way twice.
        /// </summary>
        public bool IsConfirmed => !string.IsNullOrEmpty(Password) && Password == ConfirmPassword;

        /// <summary>
        /// The mismatch error once a confirmation is typed that differs from the password; otherwise null.
        /// </summary>
        public string Error => !string.IsNullOrEmpty(ConfirmPassword) && Password != ConfirmPassword
            ? Properties.Resources.Error_PasswordBox_PasswordDoesNotMatch
            : null;
    }
}
