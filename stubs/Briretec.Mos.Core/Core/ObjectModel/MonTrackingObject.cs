// Stand-in for the maker's core library: base class of tracked objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Briretec.Mos.Core.Transactions;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Base of the objects of the configuration. A property set through <see cref="SetProperty{T}"/>
    /// raises PropertyChanged and records an undoable step in the context's change tracker; child
    /// objects live in <see cref="MonChildCollection{TId, T}"/> instances created with this object
    /// as owner. The context is found through the parent chain.
    /// </summary>
    /// <example>
    /// <code>
    /// public class MonRole : MonTextIdObject
    /// {
    ///     private string _description;
    ///     public override MonObjectType ObjectType => MonObjectType.Role;
    ///     public string Description { get => _description; set => SetProperty(ref _description, value); }
    /// }
    /// </code>
    /// </example>
    public abstract class MonTrackingObject : IMonTrackingObject
    {
        private readonly List<IEnumerable> _childCollections = new();
        private MonTrackingObject _parent;

        protected MonTrackingObject()
        {
            State = new MonTrackingState(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [JsonIgnore]
        public MonObjectStamp Stamp { get; } = MonObjectStamp.New();

        [JsonIgnore]
        public abstract MonObjectType ObjectType { get; }

        [JsonIgnore]
        public MonTrackingState State { get; }

        [JsonIgnore]
        public IMonContext Context => this as IMonContext ?? _parent?.Context;

        /// <summary>
        /// The child collection that holds this object (set by the collection).
        /// </summary>
        [JsonIgnore]
        internal object OwnerCollection { get; private set; }

        /// <summary>
        /// The object that holds this one; null for the managers, the top of the tree below the context
        /// (the context holds them but is no parent: paths start with the manager).
        /// </summary>
        public IMonTrackingObject GetParent() => _parent is IMonContext ? null : _parent;

        public abstract MonIdBase GetId();

        public IEnumerable<IMonTrackingObject> GetChildObjects() =>
            _childCollections.SelectMany(c => c.OfType<IMonTrackingObject>());

        /// <summary>
        /// How this object was made as a prototype (with Validation its setters check their values);
        /// None for the objects of the configuration.
        /// </summary>
        [JsonIgnore]
        public MonPrototypeSettings Settings { get; protected set; }

        /// <summary>
        /// A <see cref="CloneObject"/> made with <paramref name="settings"/>.
        /// </summary>
        public virtual object GetPrototype(MonPrototypeSettings settings)
        {
            var clone = CloneObject();
            clone.Settings = settings;
            return clone;
        }

        /// <summary>
        /// A detached deep copy made through JSON (type names kept for polymorphic members), with
        /// new stamps and state Cloned. Only what the configuration serializes is copied.
        /// </summary>
        public MonTrackingObject CloneObject()
        {
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            var json = JsonConvert.SerializeObject(this, GetType(), settings);
            var clone = (MonTrackingObject)JsonConvert.DeserializeObject(json, GetType(), settings);
            clone.State.ChangeTo(MonObjectState.Cloned);
            return clone;
        }

        /// <summary>
        /// The tracker that records edits of this object now, or null (detached, loading, undoing).
        /// </summary>
        protected MonChangeTracker ActiveTracker => Context?.ChangeTracker is { IsRecording: true } t ? t : null;

        /// <summary>
        /// Sets a backing field; when the value differs raises PropertyChanged, records an undo
        /// step (undo and redo go through the property setter again) and reports Changing/Modified
        /// if the object is attached.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            var old = field;
            var attached = Context != null;
            if (attached) State.ChangeTo(MonObjectState.Changing);
            field = value;
            OnPropertyChanged(propertyName);
            ActiveTracker?.Record(GetChangeText(propertyName, old, value),
                () => SetPropertyValue(propertyName, old),
                () => SetPropertyValue(propertyName, value));
            if (attached) State.ChangeTo(MonObjectState.Modified);
            return true;
        }

        /// <summary>
        /// Text of the undo step for a property change.
        /// </summary>
        protected virtual string GetChangeText(string propertyName, object oldValue, object newValue) =>
            $"Change {propertyName} of '{GetId()}'";

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private void SetPropertyValue(string propertyName, object value) =>
            GetType().GetProperty(propertyName)!.SetValue(this, value);

        /// <summary>
        /// Adds a container (enumerating the children) to <see cref="GetChildObjects"/>.
        /// </summary>
        internal void RegisterChildCollection(IEnumerable collection) => _childCollections.Add(collection);

        /// <summary>
        /// Sets the parent and the container holding this object; a second parent is refused.
        /// </summary>
        internal void Attach(MonTrackingObject parent, object collection)
        {
            if (_parent != null) throw new InvalidOperationException($"'{GetId()}' already has a parent.");
            _parent = parent;
            OwnerCollection = collection;
        }

        internal void Detach()
        {
            _parent = null;
            OwnerCollection = null;
        }
    }
}
