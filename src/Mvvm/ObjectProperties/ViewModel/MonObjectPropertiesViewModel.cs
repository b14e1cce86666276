/*
 * Builds the read-only list of property rows shown for a tracked object. InitializeCore creates a
 * new ordered collection. FillProperties then walks the object's parent chain up to its context
 * and joins the ids below the context with dots into a plain path. The object's type picks a
 * category root for an OPC UA node id, and only objects in one of the listed categories get that
 * second row. Dispose releases the collection.
 */
using System.Linq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Core.Devices;
using MoreLinq;

namespace Briretec.Mos.Administrator.Mvvm.ObjectProperties.ViewModel {
    public class MonObjectPropertiesViewModel : MonViewModelBase<IMonTrackingObject> {
        /// <summary>
        /// Prefix of an OPC UA string node id: namespace index 2, followed by a string identifier.
        /// </summary>
        private const string OPC_UA_PREFIX = "ns=2;s=";
        private const string CHILD_OBJECT_PATH_SEPARATOR = ".";

        /// <summary>
        /// Properties is only created in InitializeCore, so the null check lets a view model that
        /// was never initialized still be disposed.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            Properties?.Dispose();
        }

        protected override void InitializeCore(IMonTrackingObject model) {
            base.InitializeCore(model);
            Properties = new MonOrderedObservableCollection<MonObjectPropertyPair>();
            FillProperties(model);
        }

        private void FillProperties(IMonTrackingObject model) {
            var pathIds = MonTreeUtils.GetTreeItemPath(model, o => o.GetParent(), o => o is IMonContext, o => $"{o.GetId()}").ToList();
            // Assumes the path holds at least the context id, because RemoveAt throws on an empty
            // list.
            pathIds.RemoveAt(0); // remove context object id
            var plainPath = string.Join(CHILD_OBJECT_PATH_SEPARATOR, pathIds);
            Properties.Add(new MonObjectPropertyPair("Plain Path", plainPath));
            string opcUaPrefixedPath = string.Empty;
            bool supportsOpcUaPath = false;
            // Cases are tested in order and the first match sets the category. For example, a tag
            // with ids A then B below its context gives the plain path A.B and the OPC UA path
            // ns=2;s=Tags.A.B.
            switch (model) {
                case MonTag _:
                case MonTagGroup _:
                    opcUaPrefixedPath += OPC_UA_PREFIX + "Tags" + CHILD_OBJECT_PATH_SEPARATOR;
                    supportsOpcUaPath = true;
                    break;
                case MonTimeSeries _:
                case MonTimeSeriesGroup _:
                    opcUaPrefixedPath += OPC_UA_PREFIX + "Time Series" + CHILD_OBJECT_PATH_SEPARATOR;
                    supportsOpcUaPath = true;
                    break;
                case MonDeviceGroup _:
                case IMonDeviceBase _:
                    opcUaPrefixedPath += OPC_UA_PREFIX + "Devices" + CHILD_OBJECT_PATH_SEPARATOR;
                    supportsOpcUaPath = true;
                    break;
                case IMonStoreProvider _:
                    opcUaPrefixedPath += OPC_UA_PREFIX + "Stores" + CHILD_OBJECT_PATH_SEPARATOR;
                    supportsOpcUaPath = true;
                    break;
                case MonUser _:
                    opcUaPrefixedPath += OPC_UA_PREFIX + "Users" + CHILD_OBJECT_PATH_SEPARATOR;
                    supportsOpcUaPath = true;
                    break;
                case MonRole _:
                    opcUaPrefixedPath += OPC_UA_PREFIX + "Roles" + CHILD_OBJECT_PATH_SEPARATOR;
                    supportsOpcUaPath = true;
                    break;
                case MonExpression _:
                    opcUaPrefixedPath += OPC_UA_PREFIX + "Expressions" + CHILD_OBJECT_PATH_SEPARATOR;
                    supportsOpcUaPath = true;
                    break;
            }

            opcUaPrefixedPath += string.Join(CHILD_OBJECT_PATH_SEPARATOR, pathIds);
            // The path suffix is appended in every case, but the row is added only when a category
            // case matched.
            if (supportsOpcUaPath) {
                Properties.Add(new MonObjectPropertyPair("OPC UA", opcUaPrefixedPath));
            }

            // Rows are initialized only after the collection is complete. Unit carries no data, so
            // default is passed.
            Properties.ForEach(x => x.Initialize(default));
        }

        public MonOrderedObservableCollection<MonObjectPropertyPair> Properties { get; private set; }
    }
}
