using System;
using System.Collections.Generic;
using Briretec.Mos.Core.Annotations;

namespace Briretec.Mos.Administrator.Mvvm.Connection.Model
{
    /// <summary>
    /// Working list of the saved connections. Every change is written back through the shared
    /// connection file, so connections added by another running instance are kept.
    /// </summary>
    public class MonConnectionManager
    {
        private readonly List<MonManagerConnectionData> _connections;
        private readonly List<MonManagerConnectionData> _deleted = new List<MonManagerConnectionData>();

        public MonConnectionManager([NotNull] MonConnectionFile file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            _connections = new List<MonManagerConnectionData>(file.Connections);
            LastSelectedConnection = file.LastSelectedConnection;
        }

        public MonManagerConnectionData[] Connections => _connections.ToArray();

        public Guid LastSelectedConnection { get; set; }

        /// <summary>
        /// Adds the connection and saves the list.
        /// </summary>
        public void NewConnection([NotNull] MonManagerConnectionData connection)
        {
            _connections.Add(connection ?? throw new ArgumentNullException(nameof(connection)));
            EndEdit();
        }

        /// <summary>
        /// Removes the connection and saves the list; the removed connection is also left out of
        /// the file on disk.
        /// </summary>
        public void DeleteConnection([NotNull] MonManagerConnectionData connection)
        {
            _connections.Remove(connection ?? throw new ArgumentNullException(nameof(connection)));
            _deleted.Add(connection);
            EndEdit();
        }

        /// <summary>
        /// Saves the current list and selection to the connection file.
        /// </summary>
        public void EndEdit()
        {
            MonConnectionFile.MakeSharedFile(this, _deleted.ToArray()).SaveFile();
        }
    }
}
