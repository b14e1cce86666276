// Stand-in for the maker's core library: the scripts of a configuration.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Briretec.Mos.Client.ObjectModel;
using Briretec.Mos.Core.ObjectModel;
using CsvHelper;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// Root of the expression tree (the unnamed top group) and keeper of the modules; its CSV form
    /// is used for import and export of expressions.
    /// </summary>
    public class MonScriptManager : MonExpressionGroupBase, IMonManager, IMonReloadableManager,
        IMonHierarchicalNodeInternal<MonTextId, MonModule>
    {
        private readonly MonChildCollection<MonTextId, MonModule> _modules;
        private EventHandler<IMonCollectionChangedArgs<MonModule>> _modulesChanged;

        public MonScriptManager() : base(new MonTextId("Scripts"))
        {
            _modules = new MonChildCollection<MonTextId, MonModule>(this, e => _modulesChanged?.Invoke(this, e));
        }

        public override MonObjectType ObjectType => MonObjectType.ScriptManager;

        /// <summary>
        /// The modules expressions can include.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<MonModule> Modules => _modules;

        /// <summary>
        /// The modules, for look-up by id.
        /// </summary>
        [JsonIgnore]
        public MonChildCollection<MonTextId, MonModule> Collection => _modules;

        [JsonProperty("Modules")]
        private MonModule[] ModulesJson
        {
            get => _modules.ToArray();
            set
            {
                _modules.Clear();
                _modules.InsertRange(0, value ?? Array.Empty<MonModule>());
            }
        }

        /// <summary>
        /// Adds an empty module; throws if the id is taken.
        /// </summary>
        public MonModule CreateModule(MonTextId id)
        {
            var module = new MonModule(id);
            _modules.Add(module);
            return module;
        }

        public void DeleteModules(IList<MonModule> items) => _modules.RemoveItems(items);

        public void DeleteModules(int index, int count) => _modules.RemoveSpan(index, count);

        /// <summary>
        /// Adds copies of the modules at the paths, named by the new ids (paired by position).
        /// </summary>
        public IList<MonModule> CopyModules(MonTextId[] newIds, MonStrongPath[] paths) =>
            AddModuleCopies(newIds, paths.Select(p => MonPathUtils.FindIdenticalObject(p, Context) as MonModule
                ?? throw new InvalidOperationException($"The module '{p}' no longer exists.")).ToList());

        /// <summary>
        /// Adds copies of <paramref name="count"/> modules from <paramref name="index"/>, named by the new ids.
        /// </summary>
        public IList<MonModule> CopyModules(MonTextId[] newIds, int index, int count) =>
            AddModuleCopies(newIds, _modules.GetSpan(index, count));

        /// <summary>
        /// The expressions of <paramref name="group"/> and its sub-groups as CSV text with a header
        /// row (columns <see cref="MonExpressionGroupBase.CsvColumns"/>, paths relative to the group).
        /// </summary>
        public static string ExportCsv(IMonExpressionGroup group)
        {
            using var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new CsvWriter(text, CultureInfo.InvariantCulture))
            {
                foreach (var column in CsvColumns)
                {
                    writer.WriteField(column);
                }

                writer.NextRecord();
                ((MonExpressionGroupBase)group).WriteCsv(writer, string.Empty);
            }

            return text.ToString();
        }

        /// <summary>
        /// Takes over the modules, groups and expressions of a freshly loaded manager.
        /// </summary>
        public void ReplaceContent(IMonManager loaded)
        {
            var source = (MonScriptManager)loaded;
            var json = JsonConvert.SerializeObject(source, typeof(MonScriptManager), SerializerSettings);
            JsonConvert.PopulateObject(json, this, SerializerSettings);
        }

        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        private IList<MonModule> AddModuleCopies(IList<MonTextId> newIds, IList<MonModule> sources)
        {
            if (newIds.Count != sources.Count)
            {
                throw new ArgumentException("One new id is needed per copied module.", nameof(newIds));
            }

            var copies = sources.Select((m, i) =>
            {
                var copy = (MonModule)m.CloneObject();
                copy.ID = newIds[i];
                return copy;
            }).ToArray();
            _modules.InsertRange(_modules.Count, copies);
            return copies;
        }

        event EventHandler<IMonCollectionChangedArgs<MonModule>> IMonHierarchicalNode<MonModule>.ChildItemsChanged
        {
            add => _modulesChanged += value;
            remove => _modulesChanged -= value;
        }

        MonChildCollection<MonTextId, MonModule> IMonHierarchicalNodeInternal<MonTextId, MonModule>.Collection => _modules;
    }
}
