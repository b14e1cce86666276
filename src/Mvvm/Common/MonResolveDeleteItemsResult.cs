/*
 * Describes how a delete request was resolved: as a list of items, as a cancel, or as an index and
 * count span. Cancel is one shared instance with no items.
 */
using System.Collections.Generic;
using Briretec.Mos.Core.Annotations;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public class MonResolveDeleteItemsResult<T> : MonResolveItemsResult<T>
   {
      public static readonly MonResolveDeleteItemsResult<T>
         Cancel = new MonResolveDeleteItemsResult<T>(null, true);

      public MonResolveDeleteItemsResult([CanBeNull] IList<T> resolvedItems, bool isCancel = false) :
         base(resolvedItems, isCancel)
      {
      }

      public MonResolveDeleteItemsResult(int index, int count) : base(index, count)
      {
      }
   }
}
