// Stand-in for the maker's core library: identifiers of the object model.
using System;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Identifier of an item that stands for a link to another object (a user's role, a client
    /// access entry): the stamp of the linked object.
    /// </summary>
    public sealed class MonStampId : MonIdBase
    {
        public MonStampId(MonObjectStamp stamp)
        {
            Stamp = stamp ?? throw new ArgumentNullException(nameof(stamp));
        }

        public MonObjectStamp Stamp { get; }

        /// <summary>
        /// The id under which a link to <paramref name="target"/> is kept.
        /// </summary>
        public static MonStampId CreateFrom(IMonTrackingObject target)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            return new MonStampId(target.Stamp);
        }

        protected override object Key => Stamp.Value;

        public override object RawValue => Stamp.ToString();
    }
}
