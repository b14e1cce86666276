// Stand-in for the maker's core library: object model interfaces.
using System;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// A tracked object holding child items of type T; raises ChildItemsChanged when items are
    /// added or removed (also by undo/redo). A node with several child kinds implements this once
    /// per kind.
    /// </summary>
    public interface IMonHierarchicalNode<T> : IMonTrackingObject
    {
        event EventHandler<IMonCollectionChangedArgs<T>> ChildItemsChanged;
    }
}
