/*
 * Describes how a copy request was resolved: as a list of items, as a cancel, or as a span that
 * also carries a MonObjectStamp checker.
 */
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public class MonResolveCopyDataResult<T> : MonResolveItemsResult<T>
   {
      public static readonly MonResolveCopyDataResult<T> Cancel =
         new MonResolveCopyDataResult<T>(null, true);

      public MonResolveCopyDataResult(System.Collections.Generic.IList<T> resolvedItems, bool isCancel = false) :
         base(resolvedItems, isCancel)
      {
      }

      public MonResolveCopyDataResult(int index, int count, MonObjectStamp checker) : base(index,
         count)
      {
         // The checker is required for a span; results built from an item list leave it null.
         Checker = checker ?? throw new System.ArgumentNullException(nameof(checker));
      }

      public MonObjectStamp Checker { get; }
   }
}
