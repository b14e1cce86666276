/*
 * A client that writes log entries to the shared log under a label built from the connection name,
 * the user name and the host.
 */
using System;
using Briretec.Common.Utils;
using Briretec.Mos.Client;
using Briretec.Mos.Core.Annotations;

namespace Briretec.Mos.Administrator.Mvvm.Connection.Model
{
    public class MonAdminClient : MonClient
    {
        private readonly Func<string> _getConnectionName;

        public MonAdminClient([NotNull] Func<string> getConnectionName)
        {
            // The name is read through a delegate on every log call, so the label follows later
            // renames.
            _getConnectionName = getConnectionName ?? throw new ArgumentNullException(nameof(getConnectionName));
        }

        public override void Log(object source, string message, MonLogEventType type)
        {
            // The label looks like "localhost (admin,server1)": the connection name, then the user
            // name and host in parentheses.
            MonLogUtils.AddEventToLog($"{_getConnectionName()} ({UserName},{Host})", message, type);
        }

        public string ConnectionName => _getConnectionName?.Invoke();

        public override bool ShouldGenerateAlphanumericId => true;
    }
}
