using System;
using System.Collections.Generic;
using System.Reactive;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.ReferenceList.Model
{
    /// <summary>
    /// What a reference list needs: the items, their changes, the owner and how links map to items.
    /// </summary>
    public interface IMonReferenceListBundle<TItemModel, TReferenceOwner, TReferenceItem>
    {
        Func<IEnumerable<TItemModel>> GetItems { get; }

        IObservable<EventPattern<IMonCollectionChangedArgs<TItemModel>>> ItemsChangedNotifier { get; }

        Func<TReferenceOwner, TItemModel, bool> IsChecked { get; }

        IObservable<TReferenceOwner> ReferenceOwnerNotifier { get; }

        Func<TReferenceItem, TItemModel> TakeModelFromReference { get; }
    }
}
