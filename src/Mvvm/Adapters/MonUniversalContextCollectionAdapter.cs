using System.Collections.Generic;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Adapters
{
    /// <summary>
    /// Base for adapters that expose a context model's collection of named items; TModel is the
    /// context, TItemModel the listed item.
    /// </summary>
    public abstract class MonUniversalContextCollectionAdapter<TModel, TItemModel> : IMonUniversalContextCollectionAdapter<TItemModel>
    {
        public abstract IEnumerable<TItemModel> GetItems();

        public abstract TItemModel CreateItem(MonTextId newId, object parameter);

        public abstract void DeleteItems(IList<TItemModel> oldItems);

        public abstract void DeleteSpan(int index, int count);

        public abstract IList<TItemModel> CopyItems(MonTextId[] newIds, MonStrongPath[] paths);

        public abstract IList<TItemModel> CopyItems(MonTextId[] newIds, int index, int count);

        public abstract bool ContainsId(MonTextId id);

        /// <summary>
        /// Основной конструктор для наследников.
        /// </summary>
        protected MonUniversalContextCollectionAdapter(TModel model)
        {
            // Rejecting null here lets derived classes use Model without null checks.
            Model = model ?? throw new System.ArgumentNullException("model");
        }

        /// <summary>
        /// Возвращает шаблон имени элемента для новых элементов, или null, если шаблон не определен.
        /// </summary>
        public virtual string GetNameTemplate()
        {
            // Null means no template is defined; derived classes override to supply one.
            return null;
        }

        /// <summary>
        /// Возвращает модель контекста.
        /// </summary>
        protected TModel Model { get; }
    }

}
