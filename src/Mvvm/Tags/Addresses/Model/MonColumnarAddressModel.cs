/*
 * Wraps a columnar address prototype for the property viewer. Scalar properties write straight
 * through to the prototype and raise their own change. Key columns are held twice, as keys in the
 * prototype and as wrapper models in a private list; AddKey and RemoveTags keep the two in step by
 * changing the prototype first and then the list. TakeTypedDefaults is a separate static helper
 * that asks the address factory for a default of each address kind.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Stores.DataConnectors;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model
{
    /// <summary>
    /// Columnar address: the value column, the key columns that select the rows and which of the
    /// selected rows gives the value. Each key column is edited through its own column model.
    /// </summary>
    [DisplayName("Columnar Address")]
    public class MonColumnarAddressModel : MonConnectorAddressModelBase<IMonColumnarAddressPrototype>
    {
        private readonly List<MonColumnarAddressColumnModelBase> _columns;

        public MonColumnarAddressModel(IMonColumnarAddressPrototype prototype) : base(prototype)
        {
            // Every key is wrapped as a string column, whatever its value type, so the text kept
            // in the key is shown and written back unchanged.
            _columns = prototype.Keys.Select(x => (MonColumnarAddressColumnModelBase)new MonColumnarAddressColumnModel<string>(x)).ToList();
        }

        /// <summary>
        /// Default addresses of every kind the connector supports; a kind it lacks gives null.
        /// </summary>
        public static void TakeTypedDefaults(MonConnectorType connectorType, MonPrototypeSettings settings,
            out IMonColumnarAddressPrototype columnar, out IMonVariableAddressPrototype variable,
            out MonJsonPathDataAddressPrototype json, out MonXmlPathDataAddressPrototype xml)
        {
            // The as casts turn a result of another type into null instead of throwing, so each
            // out value may be null.
            columnar = MonConnectorAddressFactory.Create(connectorType, MonConnectorAddressType.Columnar, settings) as IMonColumnarAddressPrototype;
            variable = MonConnectorAddressFactory.Create(connectorType, MonConnectorAddressType.Variable, settings) as IMonVariableAddressPrototype;
            json = MonConnectorAddressFactory.Create(connectorType, MonConnectorAddressType.JsonPath, settings) as MonJsonPathDataAddressPrototype;
            xml = MonConnectorAddressFactory.Create(connectorType, MonConnectorAddressType.XmlPath, settings) as MonXmlPathDataAddressPrototype;
        }

        [Category("Address")]
        [DisplayName("Value Column")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 0)]
        public string ValueColumn
        {
            get => Prototype.ValueColumn;
            set
            {
                Prototype.ValueColumn = value;
                this.RaisePropertyChanged();
            }
        }

        [Category("Address")]
        [DisplayName("Rows")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 1)]
        public MonDataSetAddressCursorMode CursorMode
        {
            get => Prototype.CursorMode;
            set
            {
                Prototype.CursorMode = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The index goes to the prototype without any range check here.
        /// </summary>
        [Category("Address")]
        [DisplayName("Row Index")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 2)]
        public int RowIndex
        {
            get => Prototype.RowIndex;
            set
            {
                Prototype.RowIndex = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Key columns; the same column models are kept while the address is edited.
        /// </summary>
        [Category("Address")]
        [DisplayName("Key Columns")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Order = 3)]
        public IEnumerable<MonColumnarAddressColumnModelBase> ColumnSetCollection => _columns;

        /// <summary>
        /// Adds a key column of a type the connector supports.
        /// </summary>
        public MonColumnarAddressColumnModelBase AddKey(MonExpressionValueType valueType)
        {
            // The prototype makes the key first, so the wrapper always edits a key the prototype
            // holds; the string wrapper is used for every value type.
            var column = new MonColumnarAddressColumnModel<string>(Prototype.AddKey(valueType));
            _columns.Add(column);
            // A List raises no collection change events, so the whole property is announced as
            // changed.
            this.RaisePropertyChanged(nameof(ColumnSetCollection));
            return column;
        }

        public void RemoveTags(IEnumerable<MonColumnarAddressColumnModelBase> columns)
        {
            // Copied once, so the prototype and the list are changed by the same set even if the
            // caller passes a lazy query or ColumnSetCollection itself.
            var removed = columns.ToList();
            Prototype.RemoveKeys(removed.Select(x => x.Key));
            // Matches by reference, so models from another address are skipped; an empty input
            // removes nothing but still raises the change.
            _columns.RemoveAll(removed.Contains);
            this.RaisePropertyChanged(nameof(ColumnSetCollection));
        }
    }
}
