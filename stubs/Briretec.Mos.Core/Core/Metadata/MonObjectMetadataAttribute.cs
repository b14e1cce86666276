// Stand-in for the maker's core library: attribute pointing a class at its property metadata tables.
using System;

namespace Briretec.Mos.Core.Metadata
{
    /// <summary>
    /// Names the static members holding a class's property metadata: a map of property name to
    /// <see cref="MonObjectPropertyMetadata"/> (an <c>IDictionary&lt;string, MonObjectPropertyMetadata&gt;</c>)
    /// and the display order of the property names (an <c>IEnumerable&lt;string&gt;</c>).
    /// Read by <see cref="MonObjectMetadata"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public sealed class MonObjectMetadataAttribute : Attribute
    {
        /// <param name="metadataType">Type declaring the two static members.</param>
        /// <param name="propertiesMemberName">Static field or property with the metadata map.</param>
        /// <param name="orderMemberName">Static field or property with the ordered property names.</param>
        public MonObjectMetadataAttribute(Type metadataType, string propertiesMemberName, string orderMemberName)
        {
            MetadataType = metadataType ?? throw new ArgumentNullException(nameof(metadataType));
            PropertiesMemberName = propertiesMemberName ?? throw new ArgumentNullException(nameof(propertiesMemberName));
            OrderMemberName = orderMemberName;
        }

        /// <summary>Type declaring the metadata members.</summary>
        public Type MetadataType { get; }

        /// <summary>Name of the static member with the metadata map.</summary>
        public string PropertiesMemberName { get; }

        /// <summary>Name of the static member with the ordered property names; null keeps the map's order.</summary>
        public string OrderMemberName { get; }
    }
}
