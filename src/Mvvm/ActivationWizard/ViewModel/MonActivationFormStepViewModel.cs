/*
 * A wizard step that turns typed text into activation ids and an email address. Each text setter
 * tries to parse its input. On success it stores the parsed value and clears that field's error,
 * and on failure it records an error. The raw text is stored either way. A WhenAnyValue
 * subscription watches the error flag and both parsed values, and it drives NextStepEnabled.
 * Previous is enabled from the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Administrator.Mvvm.Common;
using ReactiveUI;
using Briretec.Mos.License;
using Briretec.Mos.Stores;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel
{
    public class MonActivationFormStepViewModel : MonActivationWizardStepViewModelBase
    {
        private string _activationIdText;
        private string _emailText;
        private MonActivationId[] _activationId;
        private MonEmailAddress _email;

        public MonActivationFormStepViewModel()
        {
            // Next is enabled only with no errors, a non-empty id array and a non-null email. For
            // example, two valid ids with no email yet give false.
            this
                .WhenAnyValue(x => x.HasErrors, x => x.ActivationId, x => x.Email,
                    (hasErrors, id, email) => !hasErrors && id != null && id.Length > 0 && email != null)
                .Subscribe(CheckNextButtonState);
            PreviousStepEnabled = true;
        }

        private void CheckNextButtonState(bool nextEnabled)
        {
            NextStepEnabled = nextEnabled;
        }
            
        public MonActivationId[] ActivationId
        {
            get => _activationId;
            private set => this.RaiseAndSetIfChanged(ref _activationId, value);
        }

        public string ActivationIdText
        {
            get => _activationIdText;
            set
            {
                try
                {
                    // Splits on the platform newline and drops empty lines, so input of "A", a
                    // blank line and then "B" yields two items. Each item is trimmed before
                    // parsing.
                    var s = value.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
                    var lst = new List<MonActivationId>();
                    foreach (var item in s)
                    {
                        var aid = new MonActivationId(item.Trim());
                        lst.Add(aid);
                    }
                    // On failure the previous array is kept, so the error flag, not ActivationId,
                    // is what keeps Next disabled.
                    ActivationId = lst.ToArray();
                    RemoveError(nameof(ActivationIdText));
                }
                catch
                {
                    AddError(nameof(ActivationIdText),
                        Properties.Resources.Error_MonActivationFormStepViewModel_EnteredActivationIdIsincorrect, true);
                }

                // Runs on both paths, so the field keeps what the user typed even when it is
                // invalid.
                this.RaiseAndSetIfChanged(ref _activationIdText, value);
            }
        }

        public MonEmailAddress Email
        {
            get => _email;
            private set => this.RaiseAndSetIfChanged(ref _email, value);
        }

        public string EmailText
        {
            get => _emailText;
            set
            {
                try
                {
                    // A failed parse leaves the previous Email in place.
                    Email = new MonEmailAddress(value);
                    RemoveError(nameof(EmailText));
                }
                catch
                {
                    AddError(nameof(EmailText),
                        Properties.Resources.Error_MonActivationFormStepViewModel_EnteredEmailIsIncorrect, true);
                }

                this.RaiseAndSetIfChanged(ref _emailText, value);
            }
        }
    }
}
