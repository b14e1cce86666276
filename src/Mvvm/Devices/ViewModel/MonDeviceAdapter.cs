/*
 * Adapts one device-tree model object to the generic organized-node operations (create, delete,
 * copy, move, list, id lookup), so tree view models can edit devices uniformly. The three explicit
 * interface implementations differ only in element type and forward to one shared set of private
 * Impl methods. Each Impl method switches on the runtime type of Model: a device manager holds
 * groups and primary devices, a group holds primary devices, and a primary or sub device holds sub
 * devices. A model of any other type makes every Impl method except MoveNodeImpl throw
 * SomethingWentWrongException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Common.Infrastructure.Errors;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Devices.SubDevice;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    /// <summary>
    /// One instance serves all three node element types, so callers can view the same adapter as an
    /// adapter of tree objects, of primary devices or of sub devices.
    /// </summary>
    public class MonDeviceAdapter :
        IMonOrganizedNodeAdapter<IMonDeviceTreeObject,    IMonTextIdObject>,
        IMonOrganizedNodeAdapter<IMonPrimaryDevice,       IMonTextIdObject>,
        IMonOrganizedNodeAdapter<IMonSubDevice,           IMonTextIdObject>
    {
        /// <summary>
        /// The model is fixed for the adapter's lifetime and must not be null, since every
        /// operation dispatches on its type.
        /// </summary>
        public MonDeviceAdapter(IMonDeviceTreeObject model)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public IMonDeviceTreeObject Model { get; }

        /// <summary>
        /// Sub-device view. Results of the shared Impl methods are cast to IMonSubDevice, so a
        /// created node or listed sequence of another type throws InvalidCastException.
        /// </summary>
        IMonSubDevice IMonOrganizedNodeAdapter<IMonSubDevice, IMonTextIdObject>.CreateNode(MonTextId id, object commandParameter)
        {
            return (IMonSubDevice)CreateNodeImpl(id, commandParameter);
        }
        void IMonOrganizedNodeAdapter<IMonSubDevice, IMonTextIdObject>.DeleteNode(IMonSubDevice oldNode)
        {
            DeleteNodeImpl(oldNode);
        }
        IList<IMonSubDevice> IMonOrganizedNodeAdapter<IMonSubDevice, IMonTextIdObject>.CopyNodes(IList<MonTextId> newIds, IList<MonStrongPath> paths)
        {
            return CopyNodesImpl<IMonSubDevice>(newIds, paths);
        }
        bool IMonOrganizedNodeAdapter<IMonSubDevice, IMonTextIdObject>.MoveNode(IMonSubDevice sourceNode)
        {
            return MoveNodeImpl(sourceNode);
        }
        IEnumerable<IMonTextIdObject> IMonOrganizedNodeAdapter<IMonSubDevice, IMonTextIdObject>.GetLeafs()
        {
            // Device nodes expose no leaf items, so every GetLeafs implementation returns an empty
            // array.
            return Array.Empty<IMonTextIdObject>();
        }
        IEnumerable<IMonSubDevice> IMonOrganizedNodeAdapter<IMonSubDevice, IMonTextIdObject>.GetNodes()
        {
            return (IEnumerable<IMonSubDevice>)GetNodesImpl();
        }
        bool IMonOrganizedNodeAdapter<IMonSubDevice, IMonTextIdObject>.ContainsId(MonTextId id)
        {
            return ContainsIdImpl(id);
        }


        /// <summary>
        /// Primary-device view, forwarding to the same Impl methods as the other two and casting
        /// their results to IMonPrimaryDevice.
        /// </summary>
        IMonPrimaryDevice IMonOrganizedNodeAdapter<IMonPrimaryDevice, IMonTextIdObject>.CreateNode(MonTextId id, object commandParameter)
        {
            return (IMonPrimaryDevice)CreateNodeImpl(id, commandParameter);
        }
        void IMonOrganizedNodeAdapter<IMonPrimaryDevice, IMonTextIdObject>.DeleteNode(IMonPrimaryDevice oldNode)
        {
            DeleteNodeImpl(oldNode);
        }
        IList<IMonPrimaryDevice> IMonOrganizedNodeAdapter<IMonPrimaryDevice, IMonTextIdObject>.CopyNodes(IList<MonTextId> newIds, IList<MonStrongPath> paths)
        {
            return CopyNodesImpl<IMonPrimaryDevice>(newIds, paths);
        }
        bool IMonOrganizedNodeAdapter<IMonPrimaryDevice, IMonTextIdObject>.MoveNode(IMonPrimaryDevice sourceNode)
        {
            return MoveNodeImpl(sourceNode);
        }
        IEnumerable<IMonTextIdObject> IMonOrganizedNodeAdapter<IMonPrimaryDevice, IMonTextIdObject>.GetLeafs()
        {
            return Array.Empty<IMonTextIdObject>();
        }
        IEnumerable<IMonPrimaryDevice> IMonOrganizedNodeAdapter<IMonPrimaryDevice, IMonTextIdObject>.GetNodes()
        {
            return (IEnumerable<IMonPrimaryDevice>)GetNodesImpl();
        }
        bool IMonOrganizedNodeAdapter<IMonPrimaryDevice, IMonTextIdObject>.ContainsId(MonTextId id)
        {
            return ContainsIdImpl(id);
        }


        /// <summary>
        /// Base tree-object view. It needs no casts because the Impl methods already work in
        /// IMonDeviceTreeObject.
        /// </summary>
        IEnumerable<IMonDeviceTreeObject> IMonOrganizedNodeAdapter<IMonDeviceTreeObject, IMonTextIdObject>.GetNodes()
        {
            return GetNodesImpl();
        }
        IMonDeviceTreeObject IMonOrganizedNodeAdapter<IMonDeviceTreeObject, IMonTextIdObject>.CreateNode(MonTextId id, object commandParameter)
        {
            return CreateNodeImpl(id, commandParameter);
        }
        void IMonOrganizedNodeAdapter<IMonDeviceTreeObject, IMonTextIdObject>.DeleteNode(IMonDeviceTreeObject oldNode)
        {
            DeleteNodeImpl(oldNode);
        }
        IList<IMonDeviceTreeObject> IMonOrganizedNodeAdapter<IMonDeviceTreeObject, IMonTextIdObject>.CopyNodes(IList<MonTextId> newIds, IList<MonStrongPath> paths)
        {
            return CopyNodesImpl<IMonDeviceTreeObject>(newIds, paths);
        }
        bool IMonOrganizedNodeAdapter<IMonDeviceTreeObject, IMonTextIdObject>.MoveNode(IMonDeviceTreeObject sourceNode)
        {
            return MoveNodeImpl(sourceNode);
        }
        IEnumerable<IMonTextIdObject> IMonOrganizedNodeAdapter<IMonDeviceTreeObject, IMonTextIdObject>.GetLeafs()
        {
            return Array.Empty<IMonTextIdObject>();
        }
        bool IMonOrganizedNodeAdapter<IMonDeviceTreeObject, IMonTextIdObject>.ContainsId(MonTextId id)
        {
            return ContainsIdImpl(id);
        }


        #region Impl
        /// <summary>
        /// The command parameter selects what to create. Any value that is not a Type counts as
        /// null.
        /// </summary>
        private IMonDeviceTreeObject CreateNodeImpl(MonTextId id, object commandParameter)
        {
            var type = commandParameter as Type;

            // For a manager, a null type creates a group and a Type creates a device of that type
            // with the given id.
            if (Model is MonDeviceManager dm)
            {
                if (type == null)
                    return dm.CreateGroup(id);

                return dm.CreateDevice(id, type);
            }

            // In a group, only devices can be created. Without a type no node is created and null
            // is returned.
            if (Model is MonDeviceGroup dg)
            {
                if (type == null)
                    return null;

                return dg.CreateDevice(id, type);
            }

            if (Model is IMonPrimaryDevice pd)
            {
                // With no type given, the first entry of SubDeviceTypes is used. First() throws
                // InvalidOperationException if that list is empty.
                var subdType = type ?? pd.SubDeviceTypes.First();
                return pd.CreateSubDevice(id, subdType);
            }

            if (Model is IMonSubDevice)
                // SubDevices has no childs
                return null;

            throw new SomethingWentWrongException("Unexpected model");
        }
        /// <summary>
        /// Returns the direct children of Model.
        /// </summary>
        private IEnumerable<IMonDeviceTreeObject> GetNodesImpl()
        {
            switch (Model)
            {
                case MonDeviceManager manager:
                    // Manager children are listed with all groups first and then all devices, as
                    // one sequence typed as tree objects.
                    return manager.Groups.Concat<IMonDeviceTreeObject>(manager.Devices);

                case MonDeviceGroup g:
                    return g.Devices;

                case IMonPrimaryDevice d:
                    return d.SubDevices;

                case IMonSubDevice d:
                    return d.SubDevices;

                default:
                    throw new SomethingWentWrongException("Unexpected model");
            }
        }
        /// <summary>
        /// Removes one direct child from Model. The child's kind must match the parent, or the
        /// casts below throw InvalidCastException.
        /// </summary>
        private void DeleteNodeImpl(IMonDeviceTreeObject obj)
        {
            switch (Model)
            {
                // This guarded case must stay before the unguarded manager case. Otherwise a
                // primary device would reach the cast to MonDeviceGroup and fail.
                case MonDeviceManager manager when obj is IMonPrimaryDevice pd:
                    manager.DeleteDevice(pd);
                    break;
                
                case MonDeviceManager manager:
                    manager.DeleteGroup((MonDeviceGroup)obj);
                    break;
                
                case MonDeviceGroup gr:
                    gr.DeleteDevice((IMonPrimaryDevice)obj);
                    break;

                case IMonPrimaryDevice pd:
                    pd.DeleteSubDevice((IMonSubDevice)obj);
                    break;

                case IMonSubDevice sd:
                    sd.DeleteSubDevice((IMonSubDevice)obj);
                    break;

                default:
                    throw new SomethingWentWrongException("Unexpected model");
            }
        }
        /// <summary>
        /// Copies the objects found at paths into Model, pairing each path with the new id at the
        /// same index. For example, paths [p0, p1] with ids [a, b] copy p0 as a and p1 as b. newIds
        /// must have at least paths.Count entries.
        /// </summary>
        private IList<T> CopyNodesImpl<T>(IList<MonTextId> newIds, IList<MonStrongPath> paths)
            where T : IMonDeviceTreeObject
        {
            switch (Model)
            {
                case MonDeviceManager dm:
                {
                    var result = new List<T>();
                    for (int i = 0; i < paths.Count; i++)
                    {
                        var id = newIds[i];
                        var path = paths[i];

                        IMonDeviceTreeObject obj;

                        // For a manager, each path is resolved in Model.Context. A primary device
                        // there is copied with CopyDevice, and anything else, including no match,
                        // goes to CopyGroup.
                        if (MonPathUtils.FindIdenticalObject(path, Model.Context) is IMonPrimaryDevice)
                            obj = dm.CopyDevice(id, path);
                        else
                            obj = dm.CopyGroup(id, path);

                        // Each copy is cast to T, so a copied object that is not a T throws
                        // InvalidCastException.
                        result.Add((T)obj);
                    }
                    return result;
                }

                case MonDeviceGroup gr:
                    return gr.CopyDevices(newIds, paths)
                        .Cast<T>()
                        .ToList();

                case IMonPrimaryDevice pd:
                    return pd.CopySubDevices(newIds, paths)
                        .Cast<T>()
                        .ToList();

                case IMonSubDevice sd:
                    return sd.CopySubDevices(newIds, paths)
                        .Cast<T>()
                        .ToList();

                default:
                    throw new SomethingWentWrongException("Unexpected model");
            }
        }
        /// <summary>
        /// Moves node under Model and returns whether the pair was accepted. A group accepts only
        /// primary devices, and an IMonDeviceBase accepts only sub devices. Other node types give
        /// false, and other models throw.
        /// </summary>
        private bool MoveNodeImpl<T>(T node)
        {
            switch (Model)
            {
                // The group case is tested first, so a model matching both interfaces is handled
                // as a group.
                case IMonDeviceGroup gr:
                    if (node is IMonPrimaryDevice pd)
                    {
                        gr.MoveDevice(pd);
                        return true;
                    }
                    return false;

                case IMonDeviceBase db:
                    if (node is IMonSubDevice sd)
                    {
                        db.MoveSubDevice(sd);
                        return true;
                    }
                    return false;

                default:
                    throw new SomethingWentWrongException("Unexpected model");
            }
        }

        /// <summary>
        /// Tells whether id is already used among Model's children, by casting Model to its
        /// internal hierarchical-node interface for the matching child type to reach the id
        /// collection.
        /// </summary>
        private bool ContainsIdImpl(MonTextId id)
        {
            switch (Model)
            {
                case MonDeviceManager dm:
                    // A manager holds groups and devices in separate collections, so an id counts
                    // as taken if either collection contains it.
                    return ((IMonHierarchicalNodeInternal<MonTextId, IMonDeviceGroup>)dm).Collection.ContainsId(id)
                        || ((IMonHierarchicalNodeInternal<MonTextId, IMonPrimaryDevice>)dm).Collection.ContainsId(id);

                case MonDeviceGroup gr:
                    return ((IMonHierarchicalNodeInternal<MonTextId, IMonPrimaryDevice>)gr).Collection.ContainsId(id);

                case IMonPrimaryDevice pd:
                    return ((IMonHierarchicalNodeInternal<MonTextId, IMonSubDevice>)pd).Collection.ContainsId(id);

                case IMonSubDevice sd:
                    return ((IMonHierarchicalNodeInternal<MonTextId, IMonSubDevice>)sd).Collection.ContainsId(id);

                default:
                    throw new SomethingWentWrongException("Unexpected model");
            }
        }
        #endregion
    }
}
