/*
 * View model for the last activation wizard step, which talks to the licensing web API.
 * StartEmailVerificationAsync sends the activation id and email from the form step to
 * licensing/checkemail. On success it chains to licensing/activateproduct with the device id;
 * otherwise it shows the response and may reveal a code field. VerifyEmailCommand sends that code
 * to licensing/verifyemail and chains to activation the same way. Every request first clears the
 * previous result with SetBusyState, and IsBusy is reset once the handler finishes.
 */
using System;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.License.Interaction;
using Briretec.Mos.License.Interaction2;
using ReactiveUI;
using JetBrains.Annotations;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel
{
	public class MonWizardStepRunActivationViewModel : MonActivationWizardStepViewModelBase
	{
		private bool _isBusy;
		private bool _showEmailVerificationField;
		private bool _isError;
		private bool _isInformation;
		private bool _isWarning;
		private bool _isSuccess;
		private string _busyText;
		private string _description;
		private string _emailVerificationCode;
		private string _responseHeader;

		public MonWizardStepRunActivationViewModel()
		{
			// Back and Next are disabled from the start, and only Finish is available.
			PreviousStepEnabled = false;
			NextStepEnabled = false;
			FinishEnabled = true;

			// The command is enabled only while the code parses as an unsigned 64-bit number. For
			// example, "123456" enables it, while "", null, "-1" or "12a4" disable it. Surrounding
			// whitespace still parses, which is why the handler trims the code.
			VerifyEmailCommand = ReactiveCommand.CreateFromTask(
				VerifyEmailHandler,
				this.WhenAnyValue(x => x.EmailVerificationCode, (txt => UInt64.TryParse(txt, out _))));
		}

		public bool IsError
		{
			[DebuggerStepThrough] get => _isError;
			set => this.RaiseAndSetIfChanged(ref _isError, value);
		}

		public bool IsInformation
		{
			[DebuggerStepThrough] get => _isInformation;
			set => this.RaiseAndSetIfChanged(ref _isInformation, value);
		}

		public bool IsWarning
		{
			[DebuggerStepThrough] get => _isWarning;
			set => this.RaiseAndSetIfChanged(ref _isWarning, value);
		}

		public bool IsSuccess
		{
			[DebuggerStepThrough] get => _isSuccess;
			set => this.RaiseAndSetIfChanged(ref _isSuccess, value);
		}

		/// <summary>
		/// Clears all four status flags and then sets the one matching the status, with its header.
		/// Any other status leaves every flag false and the header null. The text always becomes
		/// Description.
		/// </summary>
		private void ShowWebResponse([NotNull] string text, MonResponseStatus2 result)
		{
			Description = text;
			IsWarning
				= IsSuccess
					= IsInformation
						= IsError
							= false;

			switch (result)
			{
				case MonResponseStatus2.Error:
					IsError = true;
					ResponseHeader = Resources.Text_MonActivateStepViewModel_ShowWebResponse_Error;
					break;
				case MonResponseStatus2.Information:
					IsInformation = true;
					ResponseHeader = Resources.Text_MonActivateStepViewModel_ShowWebResponse_Information;
					break;
				case MonResponseStatus2.Warning:
					IsWarning = true;
					ResponseHeader = Resources.Text_MonActivateStepViewModel_ShowWebResponse_Warning;
					break;
				case MonResponseStatus2.Success:
					IsSuccess = true;
					ResponseHeader = Resources.Text_MonActivateStepViewModel_ShowWebResponse_Success;
					break;
				default:
					ResponseHeader = null;
					break;
			}
		}

		/// <summary>
		/// Runs before each request so that no message, status flag or code field from an earlier
		/// attempt stays visible during the wait.
		/// </summary>
		private void SetBusyState([NotNull] string busyText)
		{
			BusyText = busyText;
			ShowEmailVerificationField = false;

			IsWarning
				= IsSuccess
					= IsInformation
						= IsError
							= false;
			ResponseHeader = null;
			Description = null;

			IsBusy = true;
		}

		/// <summary>
		/// Public entry point that takes the caller's token. A cancellation raises an exception
		/// that the catch handles like any other, so it is shown as an error and IsBusy still
		/// becomes false.
		/// </summary>
		public async Task StartEmailVerificationAsync(CancellationToken cancellationToken)
		{
			SetBusyState(Resources.Error_MonActivateStepViewModel_PleaseWaitWhileVerifyEmailAddress);

			try
			{
				var request = new MonCheckEmailRequest2(Wizard.ActivationFormStep.ActivationId, Wizard.ActivationFormStep.Email);
				MonWebApiResponse2 response = await MonWebApiUtils.DoRequestAsync("licensing/checkemail", request, cancellationToken);

				// The field's visibility follows the response's issue type whatever the status, so
				// a failed check that reports an email issue leaves the field open for a code.
				bool showVerificationField = response.IssueType == MonResponseIssueType2.Email;
				ShowEmailVerificationField = showVerificationField;

				if (response.Status != MonResponseStatus2.Success)
				{
					ShowWebResponse(response.Message, response.Status);
					FinishEnabled = true;
				}
				else
				{
					// Activation runs inside the same busy period, so IsBusy stays true until it
					// has finished too.
					await StartProductActivationAsync(cancellationToken);
				}
			}
			catch (Exception exception)
			{
				ShowWebResponse(exception.Message, MonResponseStatus2.Error);
				FinishEnabled = true;
			}

			IsBusy = false;
		}

		/// <summary>
		/// Sets no busy state itself; both callers do that around it. Every outcome, success or
		/// failure, is shown and Finish is enabled.
		/// </summary>
		private async Task StartProductActivationAsync(CancellationToken cancellationToken)
		{
			try
			{
				var request = new MonActivationRequest2(Wizard.ActivationFormStep.ActivationId, Wizard.ActivationFormStep.Email, Wizard.DeviceIdStep.DeviceId);
				MonWebApiResponse2 response = await MonWebApiUtils.DoRequestAsync("licensing/activateproduct", request, cancellationToken);

				ShowWebResponse(response.Message, response.Status);
				FinishEnabled = true;
			}
			catch (Exception exception)
			{
				ShowWebResponse(exception.Message, MonResponseStatus2.Error);
				FinishEnabled = true;
			}
		}

		public string EmailVerificationCode
		{
			[DebuggerStepThrough] get => _emailVerificationCode;
			set => this.RaiseAndSetIfChanged(ref _emailVerificationCode, value);
		}

		private async Task VerifyEmailHandler()
		{
			SetBusyState(Resources.Text_MonActivateStepViewModel_PleaseWaitWhileWeCheckVerificationCode);
			try
			{
				// EmailVerificationCode is non-null here because the command's condition rejects
				// null. Whitespace is trimmed before sending.
				var request = new MonVerifyEmailRequest2(Wizard.ActivationFormStep.ActivationId, Wizard.ActivationFormStep.Email, EmailVerificationCode.Trim());
				// This command handler has no caller token, so MonAdminUtils.FakeCancellation is
				// passed instead.
				MonWebApiResponse2 response = await MonWebApiUtils.DoRequestAsync("licensing/verifyemail", request, MonAdminUtils.FakeCancellation);

				// For example, a wrong code that the response still marks as an email issue shows
				// the field again for another try.
				bool showVerificationField = response.IssueType == MonResponseIssueType2.Email;
				ShowEmailVerificationField = showVerificationField;

				if (response.Status != MonResponseStatus2.Success)
				{
					ShowWebResponse(response.Message, response.Status);
					FinishEnabled = true;
				}
				else
				{
					await StartProductActivationAsync(MonAdminUtils.FakeCancellation);
				}
			}
			catch (Exception exception)
			{
				ShowWebResponse(exception.Message, MonResponseStatus2.Error);
				FinishEnabled = true;
			}

			IsBusy = false;
		}

		/// <summary>
		/// Set once in the constructor.
		/// </summary>
		private ICommand _verifyEmailCommand;

		public ICommand VerifyEmailCommand
		{
			get => _verifyEmailCommand;
            private set => this.RaiseAndSetIfChanged(ref _verifyEmailCommand, value);
        }

		/// <summary>
		/// True from SetBusyState until the end of whichever handler started the request.
		/// </summary>
		public bool IsBusy
		{
			[DebuggerStepThrough] get => _isBusy;
            private set => this.RaiseAndSetIfChanged(ref _isBusy, value);
        }

		public bool ShowEmailVerificationField
		{
			[DebuggerStepThrough] get => _showEmailVerificationField;
            private set => this.RaiseAndSetIfChanged(ref _showEmailVerificationField, value);
        }

		public string BusyText
		{
			[DebuggerStepThrough] get => _busyText;
            private set => this.RaiseAndSetIfChanged(ref _busyText, value);
        }

		public string Description
		{
			[DebuggerStepThrough] get => _description;
            private set => this.RaiseAndSetIfChanged(ref _description, value);
        }

		public string ResponseHeader
		{
			[DebuggerStepThrough] get => _responseHeader;
            private set => this.RaiseAndSetIfChanged(ref _responseHeader, value);
        }
	}
}
