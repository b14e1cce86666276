// Stand-in for the maker's core library: identifiers of the object model.
using System;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Identifier of an unnamed item (REST header, parameter...), made from a new GUID.
    /// </summary>
    public sealed class MonUidId : MonIdBase
    {
        public MonUidId(Guid uid)
        {
            Uid = uid;
        }

        public Guid Uid { get; }

        /// <summary>
        /// A new unique id.
        /// </summary>
        public static MonUidId New() => new MonUidId(Guid.NewGuid());

        protected override object Key => Uid;

        public override object RawValue => Uid.ToString("D");
    }
}
