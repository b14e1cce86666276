/*
 * Holds a strong path and an identifier as an immutable pair; the constructor stores both as
 * given, with no null checks.
 */
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    /// <summary>
    /// Used for cuttting/copying context collections.
    /// </summary>
    public class MonContextCollectionClipboardModel
    {
        public MonContextCollectionClipboardModel(MonStrongPath path, MonIdBase id)
        {
            Path = path;
            Id = id;
        }

        public MonStrongPath Path { get; }

        public MonIdBase Id { get; }
    }
}
