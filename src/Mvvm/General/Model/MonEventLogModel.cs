/*
 * Keeps one shared, incremental copy of the server's event log. RefreshAsync asks the client for
 * events newer than the latest timestamp seen so far, wraps them as MonLogItemModel and passes
 * them to AddEvents. AddEvents appends them to a buffer capped at 2000 items, raises
 * CollectionChanged and adds per-severity totals to three notifying counters. The buffer is only
 * touched under _locker; Logs and GenerateText read it under the same lock. Reset clears the
 * timestamp, buffer and counters, so the next refresh starts again from the first events.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ReactiveUI;

using Briretec.Mos.Core.Interaction;
using Briretec.Mos.Client;
using Briretec.Common.Utils;

namespace Briretec.Mos.Administrator.Mvvm.General.Model {

    public class MonEventLogModel : ReactiveObject, INotifyCollectionChanged {

        #region Fields

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// The constructor is private, so this is the only instance and every caller shares its
        /// buffer and counters.
        /// </summary>
        public static readonly MonEventLogModel Default = new MonEventLogModel();

        /// <summary>
        /// Upper bound on buffered items; the oldest entries are dropped first when it is exceeded.
        /// </summary>
        private const Int32 MAX_ITEMS = 2000;

        private readonly Object _locker = new Object();

        /// <summary>
        /// Holds items in arrival order, oldest first; every access goes through _locker.
        /// </summary>
        private readonly List<MonLogItemModel> _buffer = new List<MonLogItemModel>();

        private Int32 _errorsCount;

        private Int32 _warningsCount;

        private Int32 _messagesCount;

        /// <summary>
        /// Latest UtcDateTime among all events received; null before the first fetch or after
        /// Reset, which makes RefreshAsync use First mode instead of New.
        /// </summary>
        private DateTime? _lastTime;

        #endregion

        #region Ctor

        private MonEventLogModel() {

        }

        #endregion

        #region Methods

        /// <summary>
        /// Counters are cumulative over every event received and are not lowered when old items are
        /// trimmed. Example: a buffer of 1990 plus 30 new logs gives 2020, so the first 20 are
        /// removed and a Reset notification is sent instead of Add.
        /// </summary>
        private void AddEvents(IList<MonLogItemModel> logs) {
            if (logs == null)
                throw new ArgumentNullException(nameof(logs));

            Boolean clearBuffer = false;
            lock (_locker) {
                _buffer.AddRange(logs);

                Int32 count = _buffer.Count;
                if (count > MAX_ITEMS) {
                    Int32 canDelete = count - MAX_ITEMS;
                    _buffer.RemoveRange(0, canDelete);

                    clearBuffer = true;
                }
            }

            // A Reset is sent when trimming happened, because a single Add notification cannot
            // also describe the items removed from the front.
            CollectionChanged?.Invoke(this, clearBuffer ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset) : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, logs as System.Collections.IList));

            Int32 errors   = 0;
            Int32 warnings = 0;
            Int32 messages = 0;
            foreach (MonLogItemModel log in logs) {
                // Error and Critical both count as errors; a type not listed here adds to no
                // counter.
                switch (log.MessageType) {
                    case MonLogEventType.Warning: {
                        warnings++;
                        break;
                    }
                    case MonLogEventType.Error:
                    case MonLogEventType.Critical: {
                        errors++;
                        break;
                    }
                    case MonLogEventType.Information: {
                        messages++;
                        break;
                    }
                }
            }

            ErrorsCount += errors;
            WarningsCount += warnings;
            MessagesCount += messages;
        }

        /// <summary>
        /// Sends a Reset notification after clearing and zeroes all three counters, so bound views
        /// and totals start empty.
        /// </summary>
        public void Reset() {
            _lastTime = null;

            lock (_locker) {
                _buffer.Clear();
            }

            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            ErrorsCount = WarningsCount = MessagesCount = 0;
        }

        /// <summary>
        /// With reset true the cache is cleared first, so the request below runs in First mode from
        /// DateTime.MinValue.
        /// </summary>
        public async Task RefreshAsync(MonClient client, CancellationToken cancellationToken, Boolean reset) {
            if (reset) {
                Reset();
            }

            DateTime lastTime;
            MonEventLogRequestMode mode;
            if (_lastTime == null) {
                lastTime = DateTime.MinValue;
                mode     = MonEventLogRequestMode.First;
            }
            else {
                lastTime = _lastTime.Value;
                mode     = MonEventLogRequestMode.New;
            }

            MonEventLogResponse response = await client.GetEventLogAsync(mode, lastTime, cancellationToken, false);
            // An empty response leaves _lastTime as it was, so the next call repeats the same New
            // query from the same point.
            if (response.Events.Length > 0) {
                // The timestamp advances before the items are added, and the next refresh asks
                // only for events after it.
                _lastTime = response.Events.Max(x => x.UtcDateTime);
            }

            List<MonLogItemModel> logs = response.Events.Select(x => new MonLogItemModel(x)).ToList();
            AddEvents(logs);
        }

        public StringBuilder GenerateText() {
            StringBuilder sb = new StringBuilder();

            lock (_locker) {
                foreach (MonLogItemModel log in _buffer) {
                    sb.AppendLine(log.ToText());
                }
            }

            return sb;
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while new events are
        /// being added.
        /// </summary>
        public IEnumerable<MonLogItemModel> Logs {
            get {
                lock (_locker) {
                    List<MonLogItemModel> logs = _buffer.ToList();
                    return logs;
                }
            }
        }

        /// <summary>
        /// The setter raises a property change only when the value differs, and only this class can
        /// set it.
        /// </summary>
        public Int32 ErrorsCount {
            get => _errorsCount;
            private set => this.RaiseAndSetIfChanged(ref _errorsCount, value);
        }

        public Int32 WarningsCount {
            get => _warningsCount;
            private set => this.RaiseAndSetIfChanged(ref _warningsCount, value);
        }

        public Int32 MessagesCount {
            get => _messagesCount;
            private set => this.RaiseAndSetIfChanged(ref _messagesCount, value);
        }

        #endregion

    }

}
