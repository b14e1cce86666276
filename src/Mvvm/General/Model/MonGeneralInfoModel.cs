/*
 * Holds a server's live status for data binding and keeps it current by polling. DoCheckStatus
 * starts a background loop that waits one check period, requests the status over a fresh
 * connection built from the wrapped client's settings, and copies each field into a property that
 * raises change notifications. A failed request sets StatusOk to false and stores a formatted
 * reason, and the loop then retries. Dispose cancels the token the loop watches, which ends
 * polling. The ServerVersion setter also derives DifferentVersions by comparing against the
 * assembly version of MonClient.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Client;
using Briretec.Mos.Administrator.Properties;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.General.Model
{
    public class MonGeneralInfoModel : ReactiveObject, IDisposable
    {
        private bool _differentVersions;
        private bool _uaTcpEndpointIsRunning;
        private int _actualSessionCount;
        private int _numberOfTags;
        private int _numberOfDevices;
        private int _numberOfTimeSeries;
        private int _numberOfExpressions;
        private int _numberOfStores;
        private bool _statusOk;
        private string _statusError;
        private string _serverUid;
        private string _uaTcpEndpointUrl;
        private DateTime _startingTimeUtc;
        private string _serverTimeZone;
        private DateTime _currentTimeUtc;
        private Version _serverVersion;
        
        /// <summary>
        /// Shared by the polling loop and Dispose: cancelling it stops every loop started by
        /// DoCheckStatus.
        /// </summary>
        private readonly CancellationTokenSource _cts;
        /// <summary>
        /// Read once from the assembly that contains MonClient; it is the reference that
        /// ServerVersion is compared against.
        /// </summary>
        private readonly Version _adminVersion;
        private readonly MonAdminClient _client;
        
        /// <summary>
        /// Delay passed to MonClock.WaitAsync before each status request, so polls are spaced by at
        /// least this value plus the request time.
        /// </summary>
        private const int CHECK_PERIOD = 500;

        public void Dispose()
        {
            // Cancel(true) propagates the first exception thrown by a registered callback. A wait
            // or request that then throws OperationCanceledException ends the loop; otherwise the
            // loop stops at its next top-of-iteration check.
            _cts.Cancel(true);
            _cts.SilentDispose();
        }

        public MonGeneralInfoModel(MonAdminClient client)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _adminVersion = typeof(MonClient).Assembly.GetName().Version;
            _cts = new CancellationTokenSource();
        }

        public DateTime StartingTimeUtc
        {
            get => _startingTimeUtc;
            set => this.RaiseAndSetIfChanged(ref _startingTimeUtc, value);
        }

        public DateTime CurrentTimeUtc
        {
            get => _currentTimeUtc;
            set => this.RaiseAndSetIfChanged(ref _currentTimeUtc, value);
        }

        public string ServerTimeZone
        {
            get => _serverTimeZone;
            set => this.RaiseAndSetIfChanged(ref _serverTimeZone, value);
        }

        public Version ServerVersion
        {
            get => _serverVersion;
            set
            {
                // Static Equals handles null on either side, and it skips both the notification
                // and the recomputation when the value is unchanged.
                if (Equals(value, _serverVersion)) { return; }
                _serverVersion = value;
                this.RaisePropertyChanged();
                DifferentVersions = _serverVersion != _adminVersion;
            }
        }

        public bool DifferentVersions
        {
            get => _differentVersions;
            private set => this.RaiseAndSetIfChanged(ref _differentVersions, value);
        }

        public string UaTcpEndpointUrl
        {
            get => _uaTcpEndpointUrl;
            set => this.RaiseAndSetIfChanged(ref _uaTcpEndpointUrl, value);
        }

        public bool UaTcpEndpointIsRunning
        {
            get => _uaTcpEndpointIsRunning;
            set => this.RaiseAndSetIfChanged(ref _uaTcpEndpointIsRunning, value);
        }

        public string ServerUid
        {
            get => _serverUid;
            set => this.RaiseAndSetIfChanged(ref _serverUid, value);
        }

        public bool StatusOk
        {
            get => _statusOk;
            set => this.RaiseAndSetIfChanged(ref _statusOk, value);
        }

        public string StatusError
        {
            get => _statusError;
            set => this.RaiseAndSetIfChanged(ref _statusError, value);
        }

        public int ActualSessionCount
        {
            get => _actualSessionCount;
            set => this.RaiseAndSetIfChanged(ref _actualSessionCount, value);
        }

        public int NumberOfTags
        {
            get => _numberOfTags;
            set => this.RaiseAndSetIfChanged(ref _numberOfTags, value);
        }

        public int NumberOfDevices
        {
            get => _numberOfDevices;
            set => this.RaiseAndSetIfChanged(ref _numberOfDevices, value);
        }

        public int NumberOfTimeSeries
        {
            get => _numberOfTimeSeries;
            set => this.RaiseAndSetIfChanged(ref _numberOfTimeSeries, value);
        }

        public int NumberOfExpressions
        {
            get => _numberOfExpressions;
            set => this.RaiseAndSetIfChanged(ref _numberOfExpressions, value);
        }

        public int NumberOfStores
        {
            get => _numberOfStores;
            set => this.RaiseAndSetIfChanged(ref _numberOfStores, value);
        }

        public MonAdminClient Client => _client;

        private async Task CheckStatusAsync(CancellationToken cancellationToken)
        {
            // The wait comes before the request, so the first status arrives only after one full
            // period.
            await MonClock.WaitAsync(CHECK_PERIOD, cancellationToken);
            // Connection data is rebuilt from the client on every call, so changes to the client's
            // host or credentials take effect on the next poll.
            var status = await MonServerProxy.GetStatusAsync(new MonConnectionData
            {
                Host = _client.Host,
                Password = _client.Password,
                Port = _client.Port,
                Timeout = _client.Timeout,
                Username = _client.UserName
            }, _client.ClientVersion, _client.SocketHandler, cancellationToken);

            StartingTimeUtc = status.StartTimeUtc;
            CurrentTimeUtc = status.CurrentTimeUtc;
            // A status without a time zone sets ServerTimeZone to null rather than keeping the
            // previous value.
            ServerTimeZone = status.LocalTimeZone?.Description;
            ServerVersion = status.ServerVersion;
            // The "D" format gives hyphen-separated hex groups without braces, and ToUpper makes
            // the letters uppercase.
            ServerUid = status.ServerUid.ToString("D").ToUpper();
            UaTcpEndpointUrl = status.UaTcpUrl;
            UaTcpEndpointIsRunning = status.UaTcpIsRunning;

            // A successful poll clears any error left by an earlier failed one.
            StatusOk = true;
            StatusError = string.Empty;

            ActualSessionCount = status.ActualSessionCount;
            NumberOfTags = status.NumberOfTags;
            NumberOfDevices = status.NumberOfDevices;
            NumberOfTimeSeries = status.NumberOfTimeSeries;
            NumberOfExpressions = status.NumberOfExpressions;
            NumberOfStores = status.NumberOfStores;
        }

        public void DoCheckStatus()
        {
            // The async lambda makes StartNew return a Task<Task> that is neither awaited nor
            // kept, so the method returns at once. The same token is passed as state and as the
            // start token, so an already cancelled source prevents the start. Each call starts
            // another loop.
            Task.Factory.StartNew(async obj =>
            {
                var cancellationToken = (CancellationToken)obj;
                while (true)
                {
                    // Checked before each iteration so that a cancel requested between polls stops
                    // the loop without another wait.
                    if (cancellationToken.IsCancellationRequested) { return;}
                    try
                    {
                        await CheckStatusAsync(cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                    catch (Exception e)
                    {
                        // Any other failure keeps the loop running, so the next iteration retries
                        // after another period. These properties are set from the background task.
                        StatusOk = false;
                        // The inner exception's message is preferred when there is one, so a
                        // wrapping exception reports its underlying cause.
                        var reason = e.InnerException == null ? e.Message : e.InnerException.Message;
                        StatusError = string.Format(Resources.Error_MonGeneralInfoModel_DoCheckStatus_Unavailable, reason);

                    }
                }
            }, _cts.Token);
        }
    }
}
