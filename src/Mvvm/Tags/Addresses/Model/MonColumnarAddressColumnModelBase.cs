using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model
{
    /// <summary>
    /// Key column of a columnar address: the column name and the key it edits.
    /// </summary>
    public abstract class MonColumnarAddressColumnModelBase : ReactiveObject
    {
        protected MonColumnarAddressColumnModelBase(MonColumnarAddressKey key)
        {
            Key = key;
        }

        public MonColumnarAddressKey Key { get; }

        public MonExpressionValueType ValueType => Key.ValueType;

        [Category("Column")]
        [DisplayName("Column Name")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 0)]
        public string ColumnName
        {
            get => Key.ColumnName;
            set
            {
                Key.ColumnName = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The key as condition text, e.g. "station" = 'A1'.
        /// </summary>
        public string AsText(IMonExpressionDisplayOptions options) => Key.AsText(options);
    }
}
