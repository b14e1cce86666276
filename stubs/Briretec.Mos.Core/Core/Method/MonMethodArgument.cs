// Stand-in for the maker's core library: arguments of expressions (methods).
using System.ComponentModel;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;

namespace Briretec.Mos.Core.Method
{
    /// <summary>
    /// Base of the argument classes: a text id and a data type (DOUBLE when new).
    /// </summary>
    public abstract class MonMethodArgument : MonTextIdObject, IMonMethodArgument
    {
        private MonDataType _dataType = MonDataType.Double;

        protected MonMethodArgument(MonTextId id) : base(id)
        {
        }

        public override MonObjectType ObjectType => MonObjectType.Item;

        [Category("General")]
        [DisplayName("Name")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 0)]
        public new MonTextId ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        [Category("General")]
        [DisplayName("Data Type")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 1)]
        public MonDataType DataType
        {
            get => _dataType;
            set => SetProperty(ref _dataType, value);
        }

        /// <summary>
        /// An argument always has a data type.
        /// </summary>
        public bool IsRequired => true;
    }
}
