/*
 * Describes how a paste request was resolved, adding a flag for whether the clipboard should be
 * emptied when a cut is canceled; the flag defaults to true.
 */
using System.Collections.Generic;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public class MonResolvePasteItemsResult<T> : MonResolveItemsResult<T>
   {
      private bool _clearClipboardAfterCutCancellation = true;

      public static readonly MonResolvePasteItemsResult<T> Cancel =
         new MonResolvePasteItemsResult<T>(null, true);

      /// <summary>
      /// Both cancel results are shared static instances, so setting the flag on either one changes
      /// it for every later user.
      /// </summary>
      public static readonly MonResolvePasteItemsResult<T> CancelWithoutClear =
         new MonResolvePasteItemsResult<T>(null, true)
         {
            ClearClipboardAfterCutCancellation = false
         };

      public MonResolvePasteItemsResult(IList<T> resolvedItems, bool isCancel = false) : base(resolvedItems,
         isCancel)
      {
      }

      public bool ClearClipboardAfterCutCancellation
      {
         get { return _clearClipboardAfterCutCancellation; }
         set { _clearClipboardAfterCutCancellation = value; }
      }
   }
}
