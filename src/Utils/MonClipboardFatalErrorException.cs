/*
 * Exception for clipboard failures, carrying whether the clipboard should be cleared; that flag
 * defaults to true.
 */
using System;

namespace Briretec.Mos.Administrator.Utils
{
    public class MonClipboardFatalErrorException : Exception
    {
        public MonClipboardFatalErrorException(string message, bool clearClipboard = true) : base(message)
        {
            ClearClipboard = clearClipboard;
        }

        public bool ClearClipboard { get; }
        
    }
}
