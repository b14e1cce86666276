// Stand-in for the maker's store library: connector requesters.
using System.ComponentModel;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Base of the SQL requesters: without a template they read the newest rows of a table,
    /// ordered by its timestamp column.
    /// </summary>
    public abstract class MonSqlRequesterBase : MonRequesterBase
    {
        private string _tableName = "data";
        private string _timestampColumn = "time";
        private MonSortOrder _sortOrder;
        private int _rowLimit = 100;

        protected MonSqlRequesterBase() : base(MonTimestampOptions.None)
        {
        }

        [Category("Query")]
        [DisplayName("Table")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonBlankValidation]
        public string TableName
        {
            get => _tableName;
            set
            {
                MonPropertyValidation.Validate(this, nameof(TableName), value);
                SetProperty(ref _tableName, value);
            }
        }

        [Category("Query")]
        [DisplayName("Timestamp Column")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string TimestampColumn
        {
            get => _timestampColumn;
            set => SetProperty(ref _timestampColumn, value ?? string.Empty);
        }

        [Category("Query")]
        [DisplayName("Sort Order")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonSortOrder SortOrder
        {
            get => _sortOrder;
            set => SetProperty(ref _sortOrder, value);
        }

        [Category("Query")]
        [DisplayName("Row Limit")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonRangeValidation(1, 1000000)]
        public int RowLimit
        {
            get => _rowLimit;
            set
            {
                MonPropertyValidation.Validate(this, nameof(RowLimit), value);
                SetProperty(ref _rowLimit, value);
            }
        }
    }
}
