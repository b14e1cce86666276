// Stand-in for the maker's store library: REST stores.
using System;
using System.ComponentModel;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Json;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.Validation;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.Rest
{
    /// <summary>
    /// Sends each sample to a web service with the request the message script builds. Time series
    /// need no address in it, so it parses none.
    /// </summary>
    [DisplayName("REST")]
    public class MonRestStoreProvider : MonStoreProviderBase, IMonRestStoreProvider, IMonCommonRestStoreProvider
    {
        private string _url = "https://localhost/";
        private MonHttpMethodType _httpMethod = MonHttpMethodType.Post;
        private MonHttpHeaderMap _httpHeader = new MonHttpHeaderMap();
        private string _secretString = string.Empty;
        private string _messageScript = string.Empty;

        public MonRestStoreProvider(MonTextId id) : base(id)
        {
        }

        [Category("Connection")]
        [DisplayName("URL")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonBlankValidation]
        public string Url
        {
            get => _url;
            set
            {
                MonPropertyValidation.Validate(this, nameof(Url), value);
                if (!Uri.TryCreate(value, UriKind.Absolute, out var uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                {
                    throw new FormatException($"\"{value}\" is not an http(s) URL.");
                }

                SetProperty(ref _url, value);
            }
        }

        [Category("Connection")]
        [DisplayName("HTTP Method")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonHttpMethodType HttpMethod
        {
            get => _httpMethod;
            set => SetProperty(ref _httpMethod, value);
        }

        [Category("Connection")]
        [DisplayName("HTTP Headers")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonHttpHeaderMap HttpHeader
        {
            get => _httpHeader;
            set => SetProperty(ref _httpHeader, value ?? new MonHttpHeaderMap());
        }

        [Category("Connection")]
        [DisplayName("Secret")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonConverter(typeof(MonXorEncryptJsonConverter))]
        public string SecretString
        {
            get => _secretString;
            set => SetProperty(ref _secretString, value ?? string.Empty);
        }

        [Category("Message")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public string MessageScript
        {
            get => _messageScript;
            set => SetProperty(ref _messageScript, value ?? string.Empty);
        }

        protected override IMonStoreAddressPrototype CreateHashAddress(Guid uuid, MonPrototypeSettings settings) => null;

        protected override IMonStoreAddressPrototype CreateCustomAddress(string key, MonPrototypeSettings settings) => null;

        protected override IMonStoreAddressPrototype CreatePathAddress(MonPrototypeSettings settings) => null;
    }
}
