// Stand-in for the maker's client library: the events a client raises around its commands.
using System;

namespace Briretec.Mos.Client
{
    /// <summary>
    /// Raised before a client command runs. Command names: "Connect", "Disconnect", "Synchronize",
    /// "DownloadConfig", "UploadConfig", "GetEventLog", "GetRuntimeInfo", "UploadLicense", "Restart".
    /// </summary>
    public class MonClientBeforeExecuteCommandEventArgs : EventArgs
    {
        public MonClientBeforeExecuteCommandEventArgs(string commandName) => CommandName = commandName;

        public string CommandName { get; }
    }

    /// <summary>
    /// Raised after a client command ended, with its outcome (<see cref="Error"/> is null on success).
    /// </summary>
    public class MonClientAfterExecuteCommandEventArgs : EventArgs
    {
        public MonClientAfterExecuteCommandEventArgs(string commandName, Exception error)
        {
            CommandName = commandName;
            Error = error;
        }

        public string CommandName { get; }

        public bool Success => Error == null;

        public Exception Error { get; }
    }

    /// <summary>
    /// Raised when the client (re)loaded the server's configuration into its managers.
    /// </summary>
    public class MonClientDataLoadedEventArgs : EventArgs
    {
        public MonClientDataLoadedEventArgs(bool isReload) => IsReload = isReload;

        /// <summary>
        /// False for the first load of a connection, true when loaded data was replaced.
        /// </summary>
        public bool IsReload { get; }
    }

    /// <summary>
    /// Progress of a longer client command: a step's text, or the end of the command.
    /// </summary>
    public class MonProgressReportArgs : EventArgs
    {
        public MonProgressReportArgs(string message, bool isCompleted)
        {
            Message = message;
            IsCompleted = isCompleted;
        }

        public string Message { get; }

        public bool IsCompleted { get; }
    }
}
