using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.View
{

    /// <summary>
    /// Представление содержимого шага ввода Activation ID и electronic address оператора.
    /// 
    /// DataContext: <see cref="MonActivationFormStepViewModel"/>
    /// </summary>
    public partial class MonActivationFormStepView : ReactiveUserControl<MonActivationFormStepViewModel>
    {
        /// <summary>
        /// Конструктор. Создает представление.
        /// </summary>
        public MonActivationFormStepView()
        {
            // The XAML is loaded here, so named controls and bindings exist only after this call.
            InitializeComponent();
        }

        /// <summary>
        /// Оживляет представление.
        /// </summary>
        private void InitializeComponent()
        {
            this.WhenActivated(disposables => { });
            AvaloniaXamlLoader.Load(this);
        }
    }

}
