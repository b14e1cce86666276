// Stand-in for the maker's core library: object model interfaces.
using System.Collections.Generic;
using System.ComponentModel;
using Briretec.Mos.Core.Transactions;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// An object of the configuration whose edits are recorded in the context's change tracker.
    /// Base implementation: <see cref="MonTrackingObject"/>.
    /// </summary>
    public interface IMonTrackingObject : IMonContextDependent, INotifyPropertyChanged
    {
        /// <summary>
        /// Identity of this instance, kept through renames and moves.
        /// </summary>
        MonObjectStamp Stamp { get; }

        /// <summary>
        /// Kind of the object, used in paths and for sorting.
        /// </summary>
        MonObjectType ObjectType { get; }

        /// <summary>
        /// Life-cycle state; raises StateChanging on every transition.
        /// </summary>
        MonTrackingState State { get; }

        /// <summary>
        /// The object that holds this one; null for the context and for detached objects.
        /// </summary>
        IMonTrackingObject GetParent();

        /// <summary>
        /// The object's id below its parent.
        /// </summary>
        MonIdBase GetId();

        /// <summary>
        /// All objects held by this one, over all its child collections.
        /// </summary>
        IEnumerable<IMonTrackingObject> GetChildObjects();

        /// <summary>
        /// A detached deep copy to edit (an editor's working copy); applied back by the owner.
        /// </summary>
        object GetPrototype(MonPrototypeSettings settings);
    }
}
