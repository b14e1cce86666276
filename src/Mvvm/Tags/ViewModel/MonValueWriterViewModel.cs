/*
 * Lets the user type a value and write it to one tag on the server, while showing that tag's live
 * value and status. InitializeCore subscribes to the two notifiers from the options and copies
 * connection settings from the tag's client. It then builds the write command. The handler
 * converts Text to the tag's data type and sends it. It then sets ActualStatus from the server's
 * first result or from the type of exception caught. Dispose ends both subscriptions.
 */
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Tags.Model;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Interaction;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Tags.Model;
using Briretec.Mos.Core.Utils;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.Tags.ViewModel
{
    public class MonValueWriterViewModel : MonViewModelBase<MonTagWriterOptions>
    {
        #region Fields

        /// <summary>
        /// Подписка на уведомления об обновлении значения.
        /// </summary>
        IDisposable _actualValueSubscriber;

        /// <summary>
        /// Подписка на уведомления об обновлении статуса.
        /// </summary>
        IDisposable _actualStatusSubscriber;

        #endregion

        #region Methods

        /// <summary>
        /// Both subscriptions are null-checked, so disposing before InitializeCore has run does not
        /// throw.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _actualValueSubscriber?.Dispose();
            _actualStatusSubscriber?.Dispose();
        }

        protected override void InitializeCore(MonTagWriterOptions model)
        {
            base.InitializeCore(model);

            // The subscriptions are stored so Dispose can end them. A notifier push overwrites
            // ActualStatus, so it can replace a status that a write has just set.
            _actualValueSubscriber = model.ValueNotifier.Subscribe(OnNextValue);
            _actualStatusSubscriber = model.StatusNotifier.Subscribe(OnNextStatus);

            // The tag's Context is cast to MonClient, so any other context type throws
            // InvalidCastException here.
            MonClient client = (MonClient)model.Target.Context;
            // The settings are read from the client once. Later reassignments of the client's
            // properties are not seen by writes.
            _connectionData = new MonConnectionData
            {
                Host = client.Host,
                Password = client.Password,
                Port = client.Port,
                Timeout = client.Timeout,
                Username = client.UserName
            };
            _clientVersion = client.ClientVersion;
            _socketHandler = client.SocketHandler;

            WriteValueCommand = ReactiveCommand.CreateFromTask(async () => await WriteValueHandler(), WriteValueCanExecute());
        }

        private void OnNextValue(Object newValue)
        {
            ActualValue = newValue;
        }

        private void OnNextStatus(MonRuntimeValueStatus newStatus)
        {
            ActualStatus = newStatus;
        }

        private async Task WriteValueHandler()
        {
            try
            {
                // The tag's own DataType takes precedence. The data address's type is used only
                // when the tag's DataType is null.
                MonDataType dataType = Model.Target.DataType ?? Model.Target.DataAddress.DataType;
                Object typedValue;

                // String tags take Text unchanged. For example, "abc" is sent as "abc".
                if (dataType == MonDataType.String)
                {
                    typedValue = Text;
                }
                else if (dataType.IsArray)
                {
                    // A failed array parse throws ArgumentOutOfRangeException. No specific catch
                    // handles it, so the general catch sets StatusModelFatalError.
                    if (MonStringUtils.TryParseArray(Text, out Array array))
                    {
                        typedValue = dataType.ConvertValueFrom(array, Model.Target.IsStrict);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(Text));
                    }
                }
                else
                {
                    // If conversion throws OverflowException or InvalidCastException, the catches
                    // below map it to the overflow or cannot-convert status.
                    typedValue = dataType.ConvertValueFrom(Text, Model.Target.IsStrict);
                }

                // IsBusy is only set after conversion succeeds, so a bad value never shows the
                // busy state. The finally block clears IsBusy on every path.
                IsBusy = true;
                await MonClock.WaitAsync(MonAdminConstants.DELAY_TIME);

                MonWriteValueResponse writeValueResponse = await MonServerProxy.WriteValueAsync(
                    new MonWriteValueRequest(
                        Model.Target.GetObjectWeakPath(),
                        typedValue),
                    _connectionData,
                    _clientVersion,
                    _socketHandler,
                    MonAdminUtils.FakeCancellation);

                // Only the first result's status is shown. A null response or empty Results leaves
                // ActualStatus unchanged.
                if (writeValueResponse != null && writeValueResponse.Results.Any())
                { 
                    ActualStatus = writeValueResponse.Results[0].Status;
                }
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException ends the write without changing ActualStatus. The
                // finally block still clears IsBusy.
                return;
            }
            catch (OverflowException)
            {
                ActualStatus = MonTagRuntimeValueStatus.StatusModelValueOverflow;
            }
            catch (InvalidCastException)
            {
                ActualStatus = MonTagRuntimeValueStatus.StatusModelValueCannotConvert;
            }
            catch (Exception)
            {
                ActualStatus = MonTagRuntimeValueStatus.StatusModelFatalError;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private IObservable<bool> WriteValueCanExecute()
        {
            // Text starts as an empty string, so the command is enabled from the start. Only a
            // null assigned to Text disables it.
            return this.WhenAnyValue(x => x.Text).Select(val => val != null);
        }

        #endregion

        #region Properties

        ICommand _writeValueCommand;
        public ICommand WriteValueCommand
        {
            get => _writeValueCommand;
            private set => this.RaiseAndSetIfChanged(ref _writeValueCommand, value);
        }

        object _actualValue;
        public object ActualValue
        {
            get => _actualValue;
            private set => this.RaiseAndSetIfChanged(ref _actualValue, value);
        }

        MonConnectionData _connectionData;
        Version _clientVersion;
        MonRuntimeValueStatus _actualStatus;
        public MonRuntimeValueStatus ActualStatus
        {
            get => _actualStatus;
            private set => this.RaiseAndSetIfChanged(ref _actualStatus, value);
        }

        private System.Net.Http.SocketsHttpHandler _socketHandler;

        /// <summary>
        /// The empty-string start value keeps WriteValueCanExecute true before the user types
        /// anything.
        /// </summary>
        string _text = string.Empty;
        public string Text
        {
            get => _text;
            set => this.RaiseAndSetIfChanged(ref _text, value);
        }

        bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            private set => this.RaiseAndSetIfChanged(ref _isBusy, value);
        }

        #endregion
    }
}
