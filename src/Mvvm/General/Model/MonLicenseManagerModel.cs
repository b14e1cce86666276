/*
 * Keeps one process-wide list of license models and the device id of the server. RefreshAsync
 * fetches runtime info, takes the first server manager entry, rebuilds the list under a lock and
 * then raises LicenseCollectionUpdated. GetLicenses returns a snapshot of the list taken under the
 * same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Briretec.Mos.Client;
using Briretec.Mos.Core.ServerManagement.Runtime;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.General.Model
{
    public class MonLicenseManagerModel : ReactiveObject
    {
        private string _deviceId;
        private readonly object _locker = new object();
        private readonly List<MonLicenseInfoModel> _licenses = new List<MonLicenseInfoModel>();

        public static readonly MonLicenseManagerModel Default = new MonLicenseManagerModel();

        /// <summary>
        /// A public delegate field rather than an event. It is raised only after a refresh that
        /// found server manager info.
        /// </summary>
        public EventHandler LicenseCollectionUpdated;

        private MonLicenseManagerModel()
        {
            
        }

        public async Task RefreshAsync(MonClient client, CancellationToken cancellationToken)
        {
            var response = await client.GetRuntimeInfoAsync(cancellationToken, false, client.ServerManager);
            var serverManagerInfo = response.RuntimeInfos.OfType<MonRuntimeServerManagerInfo>().FirstOrDefault();
            // Without server manager info, both DeviceId and the license list stay unchanged and
            // no notification is raised.
            if (serverManagerInfo == null) { return; }

            DeviceId = serverManagerInfo.DeviceId;

            lock (_locker)
            {
                // The list is cleared and refilled inside one lock, so readers never see a
                // half-built list.
                _licenses.Clear();
                foreach (var license in serverManagerInfo.Licenses)
                {
                    _licenses.Add(new MonLicenseInfoModel(license));
                }
            }

            LicenseCollectionUpdated?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerable<MonLicenseInfoModel> GetLicenses()
        {
            lock (_locker)
            {
                // Returns a copy so that callers can enumerate it without holding the lock while a
                // refresh replaces the contents.
                return _licenses.ToList();
            }
        }

        public string DeviceId
        {
            get => _deviceId;
            private set => this.RaiseAndSetIfChanged(ref _deviceId, value);
        }
    }
}
