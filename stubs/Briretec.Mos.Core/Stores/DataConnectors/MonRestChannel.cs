// Stand-in for the maker's store library: connector channels.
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
    /// Channel to a web service: the base URL and the HTTP headers sent with every request of its
    /// REST requesters (tracked list, JSON "Headers").
    /// </summary>
    [DisplayName("REST Channel")]
    public class MonRestChannel : MonConnectorChannelBase, IMonHierarchicalNode<IMonRestSharedHeader>
    {
        private readonly MonChildCollection<MonUidId, IMonRestSharedHeader> _headers;
        private string _baseUrl = "http://localhost/";
        private EventHandler<IMonCollectionChangedArgs<IMonRestSharedHeader>> _headersChanged;

        public MonRestChannel()
        {
            _headers = new MonChildCollection<MonUidId, IMonRestSharedHeader>(this, e => _headersChanged?.Invoke(this, e));
        }

        event EventHandler<IMonCollectionChangedArgs<IMonRestSharedHeader>> IMonHierarchicalNode<IMonRestSharedHeader>.ChildItemsChanged
        {
            add => _headersChanged += value;
            remove => _headersChanged -= value;
        }

        [JsonIgnore]
        public override MonConnectorType ConnectorType => MonConnectorType.Rest;

        public override Type[] SubDeviceTypes => new[] { typeof(MonRestRequester) };

        [Category("Connection")]
        [DisplayName("Base URL")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string BaseUrl
        {
            get => _baseUrl;
            set
            {
                if (MonRestUrl.GetBaseUrlError(value) is { } error)
                    throw new MonValidationException(GetType().GetProperty(nameof(BaseUrl)), error);
                SetProperty(ref _baseUrl, value);
            }
        }

        [Category("Headers")]
        [DisplayName("HTTP Headers")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonIgnore]
        public IReadOnlyList<IMonRestSharedHeader> Headers => _headers;

        [JsonProperty("Headers")]
        private MonRestSharedHeader[] HeadersJson
        {
            get => _headers.Cast<MonRestSharedHeader>().ToArray();
            set
            {
                _headers.Clear();
                _headers.InsertRange(0, value ?? Array.Empty<MonRestSharedHeader>());
            }
        }

        /// <summary>Adds a header at the end (one undo step).</summary>
        public IMonRestSharedHeader AddHeader(string header, string text)
        {
            var item = new MonRestSharedHeader { Header = header, Text = text };
            _headers.Add(item);
            return item;
        }

        public void RemoveHeaders(IList<IMonRestSharedHeader> headers) => _headers.RemoveItems(headers);

        public void RemoveHeaders(int index, int count) => _headers.RemoveSpan(index, count);
    }
}
