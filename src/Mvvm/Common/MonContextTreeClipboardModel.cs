/*
 * Wraps a non-null strong path to a tree node as clipboard content. The path is exposed read-only
 * through Tail.
 */
using System;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    public class MonContextTreeClipboardModel
    {
        public MonContextTreeClipboardModel(MonStrongPath nodePath)
        {
            Tail = nodePath ?? throw new ArgumentNullException(nameof(nodePath));
        }

        public MonStrongPath Tail { get; }
    }
}
