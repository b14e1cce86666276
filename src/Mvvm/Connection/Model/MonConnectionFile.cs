/*
 * Stores the saved connections and the Guid of the last selected one as indented JSON in an
 * "Admin" folder under the program data folder. CreateNewOrLoad reads that file when it exists. If
 * the file is missing or deserializes to null, it writes and returns a default file with one
 * "localhost" connection selected. MakeSharedFile merges a manager's connections with the ones on
 * disk, removes duplicates by Guid and drops excluded entries. Connections returns a new array on
 * each read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Annotations;
using Briretec.Mos.Core.Utils;
using Newtonsoft.Json;

namespace Briretec.Mos.Administrator.Mvvm.Connection.Model
{
    public sealed class MonConnectionFile
    {
        private readonly IEnumerable<MonManagerConnectionData> _connections;
        private const string CONNECTIONS_FILE_NAME = "connections.json";
        public const string DEFAULT_CONNECTION_NAME = "localhost";

        /// <summary>
        /// Json.NET calls this private constructor, matching the parameter to the Connections
        /// property by name. A missing list becomes an empty one.
        /// </summary>
        [JsonConstructor]
        private MonConnectionFile([CanBeNull] MonManagerConnectionData[] connections)
        {
            _connections = connections != null ? new List<MonManagerConnectionData>(connections) : new List<MonManagerConnectionData>();
        }

        public static MonConnectionFile CreateDefault()
        {
            var defaultConnection = new MonManagerConnectionData
            {
                Name = DEFAULT_CONNECTION_NAME,
            };

            return new MonConnectionFile(new[] { defaultConnection }) { LastSelectedConnection = defaultConnection.Guid };
        }

        public static MonConnectionFile CreateNewOrLoad()
        {
            MonConnectionFile result = null;
            // This path must match the folder and file name that SaveFile writes to.
            var connectionFilePath = Path.Combine(MonFileUtils.GetFolderPathEx(MonAdminUtils.GetAdminDataFolderByOs()), MonMosUtils.PROGRAM_DATA_FOLDER, "Admin", CONNECTIONS_FILE_NAME);

            if (File.Exists(connectionFilePath))
            {
                var jsonData = File.ReadAllText(connectionFilePath);
                var settings = MonJsonUtils.CreateDefaultSettings();
                // With TypeNameHandling.None, type names in the file are ignored and only
                // MonConnectionFile's own shape is read. Malformed JSON is not caught here and
                // throws to the caller.
                settings.TypeNameHandling = TypeNameHandling.None;
                result = JsonConvert.DeserializeObject<MonConnectionFile>(jsonData, settings);
            }

            // This covers both a missing file and one whose content is JSON null. Saving the
            // default at once means the next load finds a file.
            if (result == null)
            {
                result = CreateDefault();
                result.SaveFile();
            }

            return result;
        }

        public void SaveFile()
        {
            var path = Path.Combine(MonFileUtils.GetFolderPathEx(MonAdminUtils.GetAdminDataFolderByOs()), MonMosUtils.PROGRAM_DATA_FOLDER, "Admin");
            var file = Path.Combine(path, CONNECTIONS_FILE_NAME);

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            var settings = MonJsonUtils.CreateDefaultSettings();
            settings.Formatting = Formatting.Indented;
            settings.TypeNameHandling = TypeNameHandling.None;
            var jsonData = JsonConvert.SerializeObject(this, settings);
            File.WriteAllText(file, jsonData);
        }

        public static MonConnectionFile MakeSharedFile([NotNull] MonConnectionManager manager, MonManagerConnectionData[] excepted)
        {
            if (manager == null)
                throw new ArgumentNullException(nameof(manager));

            var localFile = CreateNewOrLoad();
            // Connections are compared only by Guid. Union keeps the manager's copy, because it
            // comes first. For example, manager {A,B} and disk {B',C}, excluding {C}, gives {A,B}.
            var comparer = ProjectionEqualityComparer<MonManagerConnectionData>.Create(x => x.Guid);

            // excepted must not be null, because Enumerable.Except throws on a null sequence.
            return new MonConnectionFile(manager.Connections.Union(localFile.Connections, comparer).Except(excepted, comparer).ToArray()) { LastSelectedConnection = manager.LastSelectedConnection };
        }

        /// <summary>
        /// A copy is returned so that callers cannot change the stored list.
        /// </summary>
        public MonManagerConnectionData[] Connections => _connections.ToArray();

        public Guid LastSelectedConnection { get; set; }
    }
}
