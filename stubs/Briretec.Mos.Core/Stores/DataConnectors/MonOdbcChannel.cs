// Stand-in for the maker's store library: connector channels.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using Briretec.Mos.Stores.Odbc;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Channel to a database through an ODBC driver. Its SQL syntax (name quotes, boolean
    /// literals, row limit) is set by hand or taken over from a database kind with
    /// <see cref="SetupDatabase"/>. The ID row carries the "Setup ODBC" button.
    /// </summary>
    [DisplayName("ODBC Channel")]
    [MonObjectMetadata(typeof(MonOdbcChannel), nameof(OdbcProperties), nameof(OdbcPropertiesOrder))]
    public class MonOdbcChannel : MonDatabaseChannelBase, IMonOdbcChannel
    {
        public static readonly Dictionary<string, MonObjectPropertyMetadata> OdbcProperties = new()
        {
            { nameof(ID), new MonObjectPropertyMetadata(true, MonGuiEditorOptions.CustomEditor) },
        };

        public static readonly List<string> OdbcPropertiesOrder = new() { nameof(ID) };

        private string _connectionString = "DSN=mos";
        private string _username = string.Empty;
        private string _identifierQuoteOpen = "\"";
        private string _identifierQuoteClose = "\"";
        private string _trueLiteral = "TRUE";
        private string _falseLiteral = "FALSE";
        private MonLimitLocation _limitLocation = MonLimitLocation.AfterOrderBy;

        [JsonIgnore]
        public override MonConnectorType ConnectorType => MonConnectorType.Odbc;

        public override Type[] SubDeviceTypes => new[] { typeof(MonOdbcRequester) };

        [Category("Connection")]
        [DisplayName("Connection String")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonBlankValidation]
        public string ConnectionString
        {
            get => _connectionString;
            set
            {
                MonPropertyValidation.Validate(this, nameof(ConnectionString), value);
                SetProperty(ref _connectionString, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value ?? string.Empty);
        }

        [Category("SQL Syntax")]
        [DisplayName("Name Quote (Open)")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string IdentifierQuoteOpen
        {
            get => _identifierQuoteOpen;
            set => SetProperty(ref _identifierQuoteOpen, value ?? string.Empty);
        }

        [Category("SQL Syntax")]
        [DisplayName("Name Quote (Close)")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string IdentifierQuoteClose
        {
            get => _identifierQuoteClose;
            set => SetProperty(ref _identifierQuoteClose, value ?? string.Empty);
        }

        [Category("SQL Syntax")]
        [DisplayName("True Literal")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonBlankValidation]
        public string TrueLiteral
        {
            get => _trueLiteral;
            set
            {
                MonPropertyValidation.Validate(this, nameof(TrueLiteral), value);
                SetProperty(ref _trueLiteral, value);
            }
        }

        [Category("SQL Syntax")]
        [DisplayName("False Literal")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonBlankValidation]
        public string FalseLiteral
        {
            get => _falseLiteral;
            set
            {
                MonPropertyValidation.Validate(this, nameof(FalseLiteral), value);
                SetProperty(ref _falseLiteral, value);
            }
        }

        [Category("SQL Syntax")]
        [DisplayName("Row Limit")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonLimitLocation LimitLocation
        {
            get => _limitLocation;
            set => SetProperty(ref _limitLocation, value);
        }

        public void SetupDatabase(IMonExpressionDisplayOptions syntax)
        {
            if (syntax == null) throw new ArgumentNullException(nameof(syntax));
            using (ActiveTracker?.BeginTransaction($"Setup ODBC syntax of '{ID}'"))
            {
                IdentifierQuoteOpen = syntax.IdentifierQuoteOpen;
                IdentifierQuoteClose = syntax.IdentifierQuoteClose;
                TrueLiteral = syntax.TrueLiteral;
                FalseLiteral = syntax.FalseLiteral;
                LimitLocation = syntax.LimitLocation;
            }
        }
    }
}
