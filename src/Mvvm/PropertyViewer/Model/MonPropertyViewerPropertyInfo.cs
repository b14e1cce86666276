/*
 * Pairs a property's metadata with its component-model descriptor and sort position, and works out
 * the name shown to users.
 */
using System;
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model
{
	public class MonPropertyViewerPropertyInfo
	{
		public MonObjectPropertyMetadata Metadata { get; }
		public PropertyDescriptor Descriptor { get; }
		public int Order { get; }

		public MonPropertyViewerPropertyInfo(MonObjectPropertyMetadata propertyMetadata, PropertyDescriptor descriptor, int order)
		{
			Metadata = propertyMetadata ?? throw new ArgumentNullException(nameof(propertyMetadata));
			Descriptor = descriptor ?? throw new ArgumentNullException(nameof(descriptor));
			Order = order;
		}

		/// <summary>
		/// The lookup order is: the metadata alias if set, then a DisplayNameAttribute on the
		/// descriptor's component type property, then the raw property name.
		/// </summary>
		public string GetDisplayName()
		{
			if (Metadata.Alias != null)
				return Metadata.Alias;
			var t = Descriptor.ComponentType;
			var p = Descriptor.Name;
			var dn = MonReflectionUtils.GetPropertyAttributeEx<DisplayNameAttribute>(t, p, true);
			return dn?.DisplayName ?? p;
		}
	}
}
