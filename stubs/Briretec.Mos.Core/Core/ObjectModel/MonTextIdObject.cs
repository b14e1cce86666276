// Stand-in for the maker's core library: base class of named tracked objects.
using System;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Core.Validation;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Base of objects named by a text id (tags, devices, groups, users...). Renaming is tracked
    /// like any property; an attached object refuses an invalid name or one a sibling already has.
    /// For JSON give the class a parameterless constructor (it may be private with [JsonConstructor]),
    /// so get-only child collections are filled in place.
    /// </summary>
    /// <example>
    /// <code>
    /// public class MonTag : MonTextIdObject
    /// {
    ///     [JsonConstructor] private MonTag() { }
    ///     public MonTag(MonTextId id) : base(id) { }
    ///     public override MonObjectType ObjectType => MonObjectType.Tag;
    /// }
    /// </code>
    /// </example>
    public abstract class MonTextIdObject : MonTrackingObject, IMonTextIdObject, IMonProvideObjectMetaInfo
    {
        private MonTextId _id;
        private MonAlphanumericExpression _alphanumericId;

        protected MonTextIdObject()
        {
        }

        protected MonTextIdObject(MonTextId id)
        {
            _id = id;
        }

        public MonTextId ID
        {
            get => _id;
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                if (value == _id) return;
                if (GetParent() != null)
                {
                    if (!MonTextIdValidator.IsValid(value.Text))
                        throw new ArgumentException($"'{value.Text}' is not a valid name.");
                    if (OwnerCollection is IMonIdLookup lookup && lookup.ContainsId(value))
                        throw new ArgumentException($"An object named '{value.Text}' already exists.");
                }

                _alphanumericId = null;
                SetProperty(ref _id, value);
                OnPropertyChanged(nameof(AlphanumericId));
            }
        }

        [JsonIgnore]
        public MonAlphanumericExpression AlphanumericId =>
            _alphanumericId ??= MonAlphanumericExpression.GenerateFromString(_id?.Text ?? string.Empty);

        [JsonIgnore]
        public MonObjectMetaInfo MetaInfo { get; } = new MonObjectMetaInfo();

        [JsonIgnore]
        public virtual bool IsStatic => this is IMonManager;

        public override MonIdBase GetId() => ID;

        protected override string GetChangeText(string propertyName, object oldValue, object newValue) =>
            propertyName == nameof(ID)
                ? $"Rename '{oldValue}' to '{newValue}'"
                : base.GetChangeText(propertyName, oldValue, newValue);
    }
}
