/*
 * Describes how a new-item request was resolved: the created model, which may be null, and whether
 * the request was canceled.
 */
using Briretec.Mos.Core.Annotations;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public class MonResolveNewItemResult<TModel> : IMonResolveResult
   {
      public MonResolveNewItemResult([CanBeNull] TModel resolvedItem, bool cancel = false)
      {
         ResolvedItem = resolvedItem;
         IsCancel = cancel;
      }

      public TModel ResolvedItem { get; private set; }

      public bool IsCancel { get; private set; }
   }
}
