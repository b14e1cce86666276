/*
 * Base for resolution results that hold either a list of items with a cancel flag, or a span given
 * by index and count.
 */
using System;
using Briretec.Mos.Core.ObjectModel.Collections;
using System.Collections.Generic;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public abstract class MonResolveItemsResult<T> : IMonResolveResult
   {
      public int Index { get; } = -1;

      public int Count { get; } = -1;

      protected MonResolveItemsResult(IList<T> resolvedItems, bool isCancel = false)
      {
         ResolvedItems = resolvedItems;
         IsCancel = isCancel;
      }

      protected MonResolveItemsResult(int index, int count)
      {
         if (index < 0) throw new ArgumentOutOfRangeException(nameof(index));
         if (count < 1) throw new ArgumentOutOfRangeException(nameof(count));
         Index = index;
         Count = count;
      }

      public IList<T> ResolvedItems { get; }

      public bool IsCancel { get; }

      /// <summary>
      /// Index stays -1 unless the span constructor ran, and that constructor demands index &gt;= 0
      /// and count &gt;= 1; a span result has null ResolvedItems and IsCancel false.
      /// </summary>
      public bool IsSpan => Index > -1;
   }
}
