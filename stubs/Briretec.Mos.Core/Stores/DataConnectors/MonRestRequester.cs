// Stand-in for the maker's store library: connector requesters.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Stores.Rest.Url;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Requester of a REST channel: sends a request (method, resource path, parameters, body from
    /// the template) and reads the JSON or XML answer; XPath addresses use the prefixes of the
    /// namespace table. Parameters and namespaces are tracked lists (JSON "Parameters", "NsTable").
    /// </summary>
    [DisplayName("REST Requester")]
    public class MonRestRequester : MonRequesterBase, IMonCommonRestRequester,
        IMonHierarchicalNode<IMonRestParameter>, IMonHierarchicalNode<IMonNsTableItem>
    {
        private readonly MonChildCollection<MonUidId, IMonRestParameter> _parameters;
        private readonly MonChildCollection<MonUidId, IMonNsTableItem> _nsTable;
        private EventHandler<IMonCollectionChangedArgs<IMonRestParameter>> _parametersChanged;
        private EventHandler<IMonCollectionChangedArgs<IMonNsTableItem>> _nsTableChanged;
        private MonRestRequestMethod _method = MonRestRequestMethod.GET;
        private string _resource = string.Empty;

        public MonRestRequester() : base(MonTimestampOptions.Rfc3339)
        {
            _parameters = new MonChildCollection<MonUidId, IMonRestParameter>(this, e => _parametersChanged?.Invoke(this, e));
            _nsTable = new MonChildCollection<MonUidId, IMonNsTableItem>(this, e => _nsTableChanged?.Invoke(this, e));
        }

        event EventHandler<IMonCollectionChangedArgs<IMonRestParameter>> IMonHierarchicalNode<IMonRestParameter>.ChildItemsChanged
        {
            add => _parametersChanged += value;
            remove => _parametersChanged -= value;
        }

        event EventHandler<IMonCollectionChangedArgs<IMonNsTableItem>> IMonHierarchicalNode<IMonNsTableItem>.ChildItemsChanged
        {
            add => _nsTableChanged += value;
            remove => _nsTableChanged -= value;
        }

        [JsonIgnore]
        public override MonConnectorType ConnectorType => MonConnectorType.Rest;

        [Category("Request")]
        [DisplayName("HTTP Method")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonRestRequestMethod Method
        {
            get => _method;
            set => SetProperty(ref _method, value);
        }

        /// <summary>Path relative to the channel's base URL.</summary>
        [Category("Request")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Resource
        {
            get => _resource;
            set
            {
                if (MonRestUrl.GetResourceError(value) is { } error)
                    throw new MonValidationException(GetType().GetProperty(nameof(Resource)), error);
                SetProperty(ref _resource, value ?? string.Empty);
            }
        }

        [Category("Parameters")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonIgnore]
        public override IReadOnlyList<IMonRestParameter> Parameters => _parameters;

        [Category("Namespaces")]
        [DisplayName("Namespace Table")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonIgnore]
        public override IReadOnlyList<IMonNsTableItem> NsTable => _nsTable;

        [JsonProperty("Parameters")]
        private MonRestParameter[] ParametersJson
        {
            get => _parameters.Cast<MonRestParameter>().ToArray();
            set
            {
                _parameters.Clear();
                _parameters.InsertRange(0, value ?? Array.Empty<MonRestParameter>());
            }
        }

        [JsonProperty("NsTable")]
        private MonNsTableItem[] NsTableJson
        {
            get => _nsTable.Cast<MonNsTableItem>().ToArray();
            set
            {
                _nsTable.Clear();
                _nsTable.InsertRange(0, value ?? Array.Empty<MonNsTableItem>());
            }
        }

        /// <summary>Adds a query parameter with a name not used yet (one undo step).</summary>
        public IMonRestParameter AddParameter()
        {
            var name = "param";
            for (var i = 2; _parameters.Any(p => p.Name == name); i++) name = "param" + i;
            var item = new MonRestParameter { Name = name };
            _parameters.Add(item);
            return item;
        }

        public void RemoveParameters(IList<IMonRestParameter> parameters) => _parameters.RemoveItems(parameters);

        public void RemoveParameters(int index, int count) => _parameters.RemoveSpan(index, count);

        /// <summary>Adds a namespace with a prefix not used yet (one undo step).</summary>
        public IMonNsTableItem AddNsItem()
        {
            var prefix = "ns";
            for (var i = 2; _nsTable.Any(n => n.Prefix == prefix); i++) prefix = "ns" + i;
            var item = new MonNsTableItem { Prefix = prefix };
            _nsTable.Add(item);
            return item;
        }

        public void RemoveNsItems(IList<IMonNsTableItem> items) => _nsTable.RemoveItems(items);

        public void RemoveNsItems(int index, int count) => _nsTable.RemoveSpan(index, count);
    }
}
