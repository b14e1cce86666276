using System.Reflection;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.Common;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.About.ViewModel
{
    public class MonAboutViewModel : MonViewModelBase<MonFakeModel>
    {
        private string _assemblyCopyright;
        private string _buildVersion;
        private bool _showLogo;

        public MonAboutViewModel()
        {
            Assembly assembly = typeof(MonAboutViewModel).Assembly;
            // The year comes from the system clock when the view model is created, not from the
            // build.
            AssemblyCopyright = $"Copyright © {MonBranding.Current.Company} {System.DateTime.Now.Year}";
            // A missing assembly version leaves BuildVersion null.
            BuildVersion = assembly.GetName().Version?.ToString();
            // Contains is an ordinal, case-sensitive match, so only the exact spelling of the
            // company name turns the logo on.
            ShowLogo = MonBranding.Current.Company.Contains("Briretec");
        }

        public bool ShowLogo
        {
            get => _showLogo;
            private set => this.RaiseAndSetIfChanged(ref _showLogo, value);
        }

        public string AssemblyCopyright
        {
            get => _assemblyCopyright;
            private set => this.RaiseAndSetIfChanged(ref _assemblyCopyright, value);
        }

        public string BuildVersion
        {
            get => _buildVersion;
            private set => this.RaiseAndSetIfChanged(ref _buildVersion, value);
        }
    }
}
