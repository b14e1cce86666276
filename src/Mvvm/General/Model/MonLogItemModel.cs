/*
 * Wraps one event log entry for display, converting its UTC time to local time once at
 * construction. ToText renders the entry as a single tab-separated line.
 */
using System;
using Briretec.Common.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.General.Model
{
    public class MonLogItemModel : ReactiveObject
    {
        private DateTime _date;
        private string _source;
        private string _message;
        private MonLogEventType _messageType;

        public MonLogItemModel(EventLogItem args)
        {
            Source = args.Source;
            MessageType = args.EventType;
            Message = args.Message;
            // ToLocalTime treats an Unspecified kind as UTC and leaves a value whose kind is
            // already Local unchanged.
            Date = args.UtcDateTime.ToLocalTime();
        }

        public string ToText()
        {
            // The fields are written in the order type, local time with milliseconds, source and
            // message. Tabs or line breaks inside the message are not escaped.
            return $"{MessageType}\t{Date:yyyy-MM-dd HH:mm:ss.fff}\t{Source}\t{Message}";
        }

        public DateTime Date
        {
            get => _date;
            private set => this.RaiseAndSetIfChanged(ref _date, value);
        }

        public string Source
        {
            get => _source;
            private set => this.RaiseAndSetIfChanged(ref _source, value);
        }

        public string Message
        {
            get => _message;
            private set => this.RaiseAndSetIfChanged(ref _message, value);
        }

        public MonLogEventType MessageType
        {
            get => _messageType;
            private set => this.RaiseAndSetIfChanged(ref _messageType, value);
        }
    }
}
