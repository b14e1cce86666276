/*
 * Describes a type's properties for the property viewer: the target type, its property list and a
 * sub-category flag. GenerateObjectInfo pairs each metadata map entry with the component-model
 * descriptor of the same name and with its position in the metadata ordering, then sorts by that
 * position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Briretec.Mos.Core.Metadata;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model
{
	public class MonPropertyViewerObjectInfo
	{
		public Type TargetType { get; }
		public IList<MonPropertyViewerPropertyInfo> Properties { get; }
		public bool IsSubCategory { get; }

		public MonPropertyViewerObjectInfo(Type targetType, IList<MonPropertyViewerPropertyInfo> properties, bool isSubCategory)
		{
			TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType));
			Properties = properties ?? throw new ArgumentNullException(nameof(properties));
			IsSubCategory = isSubCategory;
		}

		public static MonPropertyViewerObjectInfo GenerateObjectInfo(Type targetType)
		{
			var orderedList = MonObjectMetadata.GetPropertiesOrderedList(targetType);
			var pdc = TypeDescriptor.GetProperties(targetType);
			// Find is case-sensitive here; a key with no matching descriptor gives null, which the
			// property info constructor rejects with ArgumentNullException.
			var props = MonObjectMetadata.GetPropertiesMap(targetType, true, out _).Select(pair => new MonPropertyViewerPropertyInfo(pair.Value, pdc.Find(pair.Key, false)!, orderedList.IndexOf(pair.Key))).OrderBy(x => x.Order).ToList();
			return new MonPropertyViewerObjectInfo(targetType, props, false);
		}
	}
}
