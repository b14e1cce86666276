/*
 * Wraps one tracked, uniquely identified object as clipboard content for a collection. A null
 * subject is rejected, and the object is read-only afterwards.
 */
using System;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    public class MonContextCollectionClipboardModel<T, TID> where T : IMonTrackingObject, IMonUniqueObject<TID> where TID: MonIdBase
    {
        public MonContextCollectionClipboardModel(T subject)
        {
            Subject = subject ?? throw new ArgumentNullException(nameof(subject));
        }

        public T Subject { get; }
    }
}
