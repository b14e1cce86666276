using System;
using System.ComponentModel;
using System.Globalization;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model
{
    /// <summary>
    /// Key column whose value is edited as <typeparamref name="T"/>. The key keeps its value as
    /// invariant text, so columns are made as text columns and the key checks the text against its
    /// value type.
    /// </summary>
    public class MonColumnarAddressColumnModel<T> : MonColumnarAddressColumnModelBase
    {
        public MonColumnarAddressColumnModel(MonColumnarAddressKey key) : base(key)
        {
        }

        [Category("Column")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 1)]
        public T Value
        {
            get => (T)Convert.ChangeType(Key.Value, typeof(T), CultureInfo.InvariantCulture);
            set
            {
                Key.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
                this.RaisePropertyChanged();
            }
        }
    }
}
