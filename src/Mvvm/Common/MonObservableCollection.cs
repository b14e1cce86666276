/*
 * Provides shared, prebuilt event-argument instances that the observable collections reuse for
 * Count, indexer and Reset notifications instead of allocating new ones each time.
 */
using System.ComponentModel;
using System.Collections.Specialized;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public class MonObservableCollection
   {
      public static readonly PropertyChangedEventArgs CountPropertyChanged =
         new PropertyChangedEventArgs("Count");

      public static readonly PropertyChangedEventArgs IndexerPropertyChanged =
         new PropertyChangedEventArgs("Item[]");

      public static readonly NotifyCollectionChangedEventArgs ResetCollectionChanged =
         new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
   }
}
