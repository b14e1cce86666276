// Stand-in for the maker's core library: making paths of objects and finding objects by path.
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Paths of objects: weak paths (kinds and ids from the context down), strong paths (plus the object's stamp),
    /// and "obvious" paths (the ids as text joined by a separator, as the user types them, e.g. "Group1.Tag1").
    /// Managers are found by their kind alone (a context has one manager of each kind).
    /// </summary>
    public static class MonPathUtils
    {
        /// <summary>
        /// Weak path of the object: its ancestors below the context, then the object itself.
        /// </summary>
        public static MonWeakPath GetObjectWeakPath(this IMonTrackingObject obj) => new MonWeakPath(GetPoints(obj, null));

        /// <summary>
        /// Strong path of the object (its weak path and its stamp).
        /// </summary>
        public static MonStrongPath GetObjectPath(this IMonTrackingObject obj) => new MonStrongPath(GetPoints(obj, null), obj.Stamp);

        /// <summary>
        /// Strong path of <paramref name="item"/> relative to its ancestor <paramref name="parent"/>: the steps below
        /// the parent down to the item, with the item's stamp.
        /// </summary>
        public static MonStrongPath GetObjectPathToParent(IMonTrackingObject parent, IMonTrackingObject item) =>
            new MonStrongPath(GetPoints(item, parent), item.Stamp);

        /// <summary>
        /// The object at the path in the context if it is the very object the path was made from (same stamp); else null.
        /// </summary>
        public static IMonTrackingObject FindIdenticalObject(MonStrongPath path, IMonContext context)
        {
            var found = Resolve(path.Points, context);
            return found != null && found.Stamp == path.Stamp ? found : null;
        }

        /// <summary>
        /// The object that has the path now in the context, if it is a <typeparamref name="T"/>; else null.
        /// </summary>
        public static T FindSimilarObject<T>(this MonWeakPath path, IMonContext context) where T : class =>
            Resolve(path.Points, context) as T;

        /// <summary>
        /// Ids of the device's groups and parent devices and of the device, e.g. "Line1.Plc1.Slave2".
        /// </summary>
        public static string GetDeviceObviousPath(IMonDeviceBase device, string separator) =>
            string.Join(separator, GetPoints((IMonTrackingObject)device, null).Where(p => !IsManager(p.Type)).Select(p => p.Id));

        /// <summary>
        /// The device (or sub-device) whose obvious path is <paramref name="text"/>; null when there is none.
        /// </summary>
        public static IMonDeviceBase FindDevice(IMonContext context, string text, string separator) =>
            FindByIds(GetManager(context, MonObjectType.DeviceManager), Split(text, separator), 0).OfType<IMonDeviceBase>().FirstOrDefault();

        /// <summary>
        /// Ids from the manager down to the data source (a tag or an expression), e.g. "Tags.Group1.Tag1".
        /// </summary>
        public static string GetDataSourceObviousPath(IMonTimeSeriesDataSource dataSource, string separator) =>
            string.Join(separator, GetPoints((IMonTrackingObject)dataSource, null).Select(p => p.Id));

        /// <summary>
        /// The data source whose obvious path (see <see cref="GetDataSourceObviousPath"/>) is <paramref name="text"/>; null when there is none.
        /// </summary>
        public static IMonTimeSeriesDataSource FindDataSource(IMonContext context, string text, string separator)
        {
            var ids = Split(text, separator);
            return ManagerTypes.Select(t => GetManager(context, t))
                .Where(m => m != null && ids.Length > 1 && m.GetId()?.ToString() == ids[0])
                .SelectMany(m => FindByIds(m, ids, 1))
                .OfType<IMonTimeSeriesDataSource>().FirstOrDefault();
        }

        /// <summary>
        /// Obvious path of the tag a weak path points to: the ids below the tag manager, e.g. "Group1.Tag1".
        /// </summary>
        public static string GetTagObviousPath(this MonWeakPath path, string separator) =>
            string.Join(separator, path.Points.Where(p => !IsManager(p.Type)).Select(p => p.Id));

        /// <summary>
        /// Obvious path of the tag: the ids below the tag manager, e.g. "Group1.Tag1".
        /// </summary>
        public static string GetTagObviousPath(this Tags.MonTag tag, string separator) =>
            GetObjectWeakPath(tag).GetTagObviousPath(separator);

        /// <summary>
        /// Weak path of a tag from its obvious path ("Group1.Tag1": tag groups, then the tag).
        /// </summary>
        public static MonWeakPath GetWeakPathToTag(this string text, string separator)
        {
            var ids = Split(text, separator);
            var points = new List<MonWeakPathPoint> { new MonWeakPathPoint(MonObjectType.TagManager, new MonTextId("Tags")) };
            points.AddRange(ids.Select((id, i) => new MonWeakPathPoint(i == ids.Length - 1 ? MonObjectType.Tag : MonObjectType.TagGroup, new MonTextId(id))));
            return new MonWeakPath(points);
        }

        ////////////////////////////////////////////////////////////////////////////////

        private static readonly MonObjectType[] ManagerTypes =
        {
            MonObjectType.DeviceManager, MonObjectType.TagManager, MonObjectType.ScriptManager, MonObjectType.StoreManager,
            MonObjectType.TimeSeriesManager, MonObjectType.SecurityManager, MonObjectType.OpcUaManager
        };

        private static bool IsManager(MonObjectType type) => ManagerTypes.Contains(type);

        private static string[] Split(string text, string separator) =>
            (text ?? string.Empty).Split(separator).Select(x => x.Trim()).ToArray();

        // Points from below 'stop' (or below the context) down to obj.
        private static List<MonWeakPathPoint> GetPoints(IMonTrackingObject obj, IMonTrackingObject stop)
        {
            var points = new List<MonWeakPathPoint>();
            for (var current = obj; current != null && current is not IMonContext && !ReferenceEquals(current, stop); current = current.GetParent())
                points.Add(new MonWeakPathPoint(current.ObjectType, current.GetId()));
            points.Reverse();
            return points;
        }

        private static IMonTrackingObject GetManager(IMonContext context, MonObjectType type)
        {
            object manager = type switch
            {
                MonObjectType.DeviceManager => context?.DeviceManager,
                MonObjectType.TagManager => context?.TagManager,
                MonObjectType.ScriptManager => context?.ScriptManager,
                MonObjectType.StoreManager => context?.StoreManager,
                MonObjectType.TimeSeriesManager => context?.TimeSeriesManager,
                MonObjectType.SecurityManager => context?.SecurityManager,
                MonObjectType.OpcUaManager => context?.OpcUaManager,
                _ => null
            };
            return manager as IMonTrackingObject;
        }

        private static IMonTrackingObject Resolve(IEnumerable<MonWeakPathPoint> points, IMonContext context)
        {
            IMonTrackingObject current = null;
            foreach (var point in points)
            {
                current = current == null
                    ? (IsManager(point.Type) ? GetManager(context, point.Type)
                        : context?.GetChildObjects().FirstOrDefault(c => c.ObjectType == point.Type && c.GetId() == point.Id))
                    : current.GetChildObjects().FirstOrDefault(c => c.ObjectType == point.Type && c.GetId() == point.Id);
                if (current == null)
                    return null;
            }
            return current;
        }

        // Descendants of 'node' reached by ids[index..] (ids compared as text), depth first.
        private static IEnumerable<IMonTrackingObject> FindByIds(IMonTrackingObject node, string[] ids, int index)
        {
            if (node == null)
                yield break;
            if (index == ids.Length)
            {
                yield return node;
                yield break;
            }
            foreach (var child in node.GetChildObjects().Where(c => c.GetId()?.ToString() == ids[index]))
            foreach (var found in FindByIds(child, ids, index + 1))
                yield return found;
        }
    }
}
