// Stand-in for the maker's core library: the OPC UA server settings of a configuration.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Briretec.Mos.Client.ObjectModel;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Validation;
using CsvHelper;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.OpcUa
{
    /// <summary>
    /// Settings of the server's OPC UA endpoint (section "OpcUa"): TCP port, own certificate,
    /// security policies, aliases and the client certificates it trusts or rejects. Every change is
    /// tracked as an undoable step.
    /// </summary>
    public class MonOpcUaManager : MonTrackingObject, IMonManager, IMonReloadableManager, IMonX509CertificateOwner,
        IMonHierarchicalNodeInternal<MonNumericId, MonOpcUaAlias>, IMonHierarchicalNodeInternal<MonThumbprintId, MonX509Certificate>
    {
        /// <summary>
        /// Columns of the alias CSV, in order.
        /// </summary>
        public static readonly string[] AliasCsvColumns = { "Id", "Name", "Target" };

        private readonly MonChildCollection<MonNumericId, MonOpcUaAlias> _aliases;
        private readonly MonChildCollection<MonThumbprintId, MonX509Certificate> _certificates;
        private EventHandler<IMonCollectionChangedArgs<MonOpcUaAlias>> _aliasesChanged;
        private EventHandler<IMonCollectionChangedArgs<MonX509Certificate>> _certificatesChanged;
        private int _tcpPort = 4840;
        private MonX509Bundle _serverCertificate;

        public MonOpcUaManager()
        {
            _aliases = new MonChildCollection<MonNumericId, MonOpcUaAlias>(this, e => _aliasesChanged?.Invoke(this, e));
            _certificates = new MonChildCollection<MonThumbprintId, MonX509Certificate>(this, e => _certificatesChanged?.Invoke(this, e));
            NoneSecurityPolicy = new MonOpcUaSecurityPolicy("None", true, MonOpcUaSecurityPolicyMode.None);
            Basic128Rsa15SecurityPolicy = new MonOpcUaSecurityPolicy("Basic128Rsa15", false, MonOpcUaSecurityPolicyMode.SignAndEncrypt);
            Basic256SecurityPolicy = new MonOpcUaSecurityPolicy("Basic256", false, MonOpcUaSecurityPolicyMode.SignAndEncrypt);
            Basic256Sha256SecurityPolicy = new MonOpcUaSecurityPolicy("Basic256Sha256", true, MonOpcUaSecurityPolicyMode.SignAndEncrypt);
            foreach (var policy in Policies) policy.AttachTo(this);
        }

        public override MonObjectType ObjectType => MonObjectType.OpcUaManager;

        public override MonIdBase GetId() => new MonTextId("OpcUa");

        #region Endpoint

        /// <summary>
        /// TCP port of the opc.tcp endpoint (1..65535).
        /// </summary>
        [JsonProperty, Category("Server"), DisplayName("TCP Port"), MonPropertyMetadata, MonRangeValidation(1, 65535)]
        public int TcpPort
        {
            get => _tcpPort;
            set
            {
                MonPropertyValidation.Validate(this, nameof(TcpPort), value);
                SetProperty(ref _tcpPort, value);
            }
        }

        /// <summary>
        /// The server's own certificate with its private key; null lets the server use one of its own.
        /// </summary>
        [JsonProperty, Category("Server"), DisplayName("Server Certificate"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonX509Bundle ServerCertificate
        {
            get => _serverCertificate;
            set
            {
                if (value != null && !value.HasPrivateKey) throw new ArgumentException("The server certificate needs its private key.");
                SetProperty(ref _serverCertificate, value);
            }
        }

        [JsonProperty, Category("Server"), DisplayName("None"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonOpcUaSecurityPolicy NoneSecurityPolicy { get; }

        [JsonProperty, Category("Server"), DisplayName("Basic128Rsa15"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonOpcUaSecurityPolicy Basic128Rsa15SecurityPolicy { get; }

        [JsonProperty, Category("Server"), DisplayName("Basic256"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonOpcUaSecurityPolicy Basic256SecurityPolicy { get; }

        [JsonProperty, Category("Server"), DisplayName("Basic256Sha256"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonOpcUaSecurityPolicy Basic256Sha256SecurityPolicy { get; }

        private MonOpcUaSecurityPolicy[] Policies =>
            new[] { NoneSecurityPolicy, Basic128Rsa15SecurityPolicy, Basic256SecurityPolicy, Basic256Sha256SecurityPolicy };

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Client certificates

        [JsonIgnore, Category("Client Certificates"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public IEnumerable<MonX509Certificate> Certificates => _certificates;

        [JsonProperty("Certificates")]
        private MonX509Certificate[] CertificatesJson
        {
            get => _certificates.ToArray();
            set => Replace(_certificates, value);
        }

        public void AddCertificate(X509Certificate2 certificate, bool trusted) =>
            _certificates.Add(new MonX509Certificate(certificate, trusted));

        public void AddCertificates(X509Certificate2[] certificates, bool[] trusted)
        {
            if (certificates.Length != trusted.Length) throw new ArgumentException("One trust flag is needed per certificate.", nameof(trusted));
            _certificates.InsertRange(_certificates.Count, certificates.Select((x, i) => new MonX509Certificate(x, trusted[i])).ToArray());
        }

        public void DeleteCertificates(IList<MonX509Certificate> certificates) => _certificates.RemoveItems(certificates);

        public void DeleteCertificates(int index, int count) => _certificates.RemoveSpan(index, count);

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Aliases

        [JsonIgnore, Category("Aliases"), MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public IEnumerable<MonOpcUaAlias> Aliases => _aliases;

        [JsonProperty("Aliases")]
        private MonOpcUaAlias[] AliasesJson
        {
            get => _aliases.ToArray();
            set => Replace(_aliases, value);
        }

        /// <summary>
        /// Adds an alias with the next free number, named "Alias&lt;number&gt;".
        /// </summary>
        public MonOpcUaAlias CreateAlias()
        {
            var id = NextAliasId();
            var alias = new MonOpcUaAlias(new MonNumericId(id)) { Name = "Alias" + id };
            _aliases.Add(alias);
            return alias;
        }

        public void DeleteAliases(IList<MonOpcUaAlias> aliases) => _aliases.RemoveItems(aliases);

        public void DeleteAliases(int index, int count) => _aliases.RemoveSpan(index, count);

        /// <summary>
        /// Adds copies (with new numbers) of <paramref name="count"/> aliases from <paramref name="index"/>.
        /// </summary>
        public IList<MonOpcUaAlias> CopyAliases(int index, int count) => AddCopies(_aliases.GetSpan(index, count));

        /// <summary>
        /// Adds copies (with new numbers) of the aliases found at <paramref name="paths"/>.
        /// </summary>
        public IList<MonOpcUaAlias> CopyAliases(MonStrongPath[] paths) =>
            AddCopies(paths.Select(p => _aliases.FirstOrDefault(x => x.Stamp == p.Stamp)
                                        ?? throw new InvalidOperationException($"The alias '{p}' no longer exists.")).ToArray());

        /// <summary>
        /// Reads aliases from CSV text with a header row (columns <see cref="AliasCsvColumns"/>), as
        /// one undoable step: a row whose Id exists changes that alias, any other row adds one (an
        /// empty Id takes the next free number).
        /// </summary>
        public void ImportAliasCsv(string csv)
        {
            var rows = new List<(int? Id, string Name, string Target)>();
            using (var reader = new CsvReader(new StringReader(csv ?? string.Empty), CultureInfo.InvariantCulture))
            {
                reader.Read();
                reader.ReadHeader();
                foreach (var column in AliasCsvColumns)
                {
                    if (!reader.HeaderRecord.Contains(column)) throw new FormatException($"The CSV has no column '{column}'.");
                }

                while (reader.Read())
                {
                    var idText = reader.GetField("Id");
                    rows.Add((string.IsNullOrWhiteSpace(idText) ? null : int.Parse(idText, CultureInfo.InvariantCulture),
                        reader.GetField("Name"), reader.GetField("Target")));
                }
            }

            using (Context?.ChangeTracker?.BeginTransaction($"Import {rows.Count} aliases"))
            {
                foreach (var row in rows)
                {
                    var id = new MonNumericId(row.Id ?? NextAliasId());
                    var alias = _aliases.GetItemById(id);
                    if (alias == null)
                    {
                        alias = new MonOpcUaAlias(id);
                        _aliases.Add(alias);
                    }

                    alias.Name = row.Name;
                    alias.Target = row.Target;
                }
            }
        }

        /// <summary>
        /// The aliases of <paramref name="manager"/> as CSV text with a header row (columns <see cref="AliasCsvColumns"/>).
        /// </summary>
        public static string ExportAliasesCsv(MonOpcUaManager manager)
        {
            using var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new CsvWriter(text, CultureInfo.InvariantCulture))
            {
                foreach (var column in AliasCsvColumns) writer.WriteField(column);
                writer.NextRecord();
                foreach (var alias in manager._aliases)
                {
                    writer.WriteField(alias.ID.Number);
                    writer.WriteField(alias.Name);
                    writer.WriteField(alias.Target);
                    writer.NextRecord();
                }
            }

            return text.ToString();
        }

        private int NextAliasId() => _aliases.Count == 0 ? 1 : _aliases.Max(x => x.ID.Number) + 1;

        private IList<MonOpcUaAlias> AddCopies(IList<MonOpcUaAlias> sources)
        {
            int next = NextAliasId();
            var copies = sources.Select(source =>
            {
                var copy = (MonOpcUaAlias)source.CloneObject();
                copy.ID = new MonNumericId(next++);
                return copy;
            }).ToArray();
            _aliases.InsertRange(_aliases.Count, copies);
            return copies;
        }

        #endregion

        /// <summary>
        /// Takes over the settings of a freshly loaded manager.
        /// </summary>
        public void ReplaceContent(IMonManager loaded)
        {
            var source = (MonOpcUaManager)loaded;
            TcpPort = source.TcpPort;
            ServerCertificate = source.ServerCertificate;
            for (int i = 0; i < Policies.Length; i++) Policies[i].CopyFrom(source.Policies[i]);
            var aliases = source._aliases.ToArray();
            var certificates = source._certificates.ToArray();
            source._aliases.Clear();
            source._certificates.Clear();
            Replace(_aliases, aliases);
            Replace(_certificates, certificates);
        }

        private static void Replace<TId, T>(MonChildCollection<TId, T> collection, T[] items)
            where TId : MonIdBase where T : IMonUniqueObject<TId>
        {
            collection.Clear();
            collection.InsertRange(0, items ?? Array.Empty<T>());
        }

        event EventHandler<IMonCollectionChangedArgs<MonOpcUaAlias>> IMonHierarchicalNode<MonOpcUaAlias>.ChildItemsChanged
        {
            add => _aliasesChanged += value;
            remove => _aliasesChanged -= value;
        }

        event EventHandler<IMonCollectionChangedArgs<MonX509Certificate>> IMonHierarchicalNode<MonX509Certificate>.ChildItemsChanged
        {
            add => _certificatesChanged += value;
            remove => _certificatesChanged -= value;
        }

        MonChildCollection<MonNumericId, MonOpcUaAlias> IMonHierarchicalNodeInternal<MonNumericId, MonOpcUaAlias>.Collection => _aliases;

        MonChildCollection<MonThumbprintId, MonX509Certificate> IMonHierarchicalNodeInternal<MonThumbprintId, MonX509Certificate>.Collection => _certificates;
    }
}
