// Stand-in for the maker's client library: the data needed to reach and log in to a server.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Client
{
    /// <summary>
    /// Host, port, credentials and timeout of a server connection. The defaults reach the stand-in
    /// server on this machine with its documented first user (admin / admin). Edits are checked by
    /// the validation attributes of the properties (also those of derived classes) through
    /// <see cref="INotifyDataErrorInfo"/>.
    /// </summary>
    public class MonConnectionData : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        /// <summary>
        /// Port the stand-in server listens on by default.
        /// </summary>
        public const int DEFAULT_PORT = 5501;

        private string _host = "localhost";
        private int _port = DEFAULT_PORT;
        private string _username = "admin";
        private string _password = "admin";
        private int _timeout = 15000;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        [MonBlankValidation(FieldName = "Host")]
        [MonMaximumLengthValidation(FieldName = "Host")]
        public string Host
        {
            get => _host;
            set { if (value != _host) { _host = value; RaisePropertyChanged(nameof(Host)); } }
        }

        [MonRangeValidation(1, 65535, FieldName = "Port")]
        public int Port
        {
            get => _port;
            set { if (value != _port) { _port = value; RaisePropertyChanged(nameof(Port)); } }
        }

        [MonBlankValidation(FieldName = "User name")]
        public string Username
        {
            get => _username;
            set { if (value != _username) { _username = value; RaisePropertyChanged(nameof(Username)); } }
        }

        public string Password
        {
            get => _password;
            set { if (value != _password) { _password = value; RaisePropertyChanged(nameof(Password)); } }
        }

        /// <summary>
        /// Timeout of one server call in milliseconds.
        /// </summary>
        [MonRangeValidation(1000, 600000, FieldName = "Timeout")]
        public int Timeout
        {
            get => _timeout;
            set { if (value != _timeout) { _timeout = value; RaisePropertyChanged(nameof(Timeout)); } }
        }

        /// <summary>
        /// Copies the connection settings to a client.
        /// </summary>
        public virtual void FillClient(MonClient client)
        {
            if (client == null) throw new ArgumentNullException(nameof(client));
            client.Host = Host;
            client.Port = Port;
            client.UserName = Username;
            client.Password = Password;
            client.Timeout = Timeout;
        }

        /// <summary>
        /// Copies the connection settings to another connection data object.
        /// </summary>
        public virtual void FillConnectionData(MonConnectionData connectionData)
        {
            if (connectionData == null) throw new ArgumentNullException(nameof(connectionData));
            connectionData.Host = Host;
            connectionData.Port = Port;
            connectionData.Username = Username;
            connectionData.Password = Password;
            connectionData.Timeout = Timeout;
        }

        /// <summary>
        /// Copy of the same type with the same values and no event subscribers.
        /// </summary>
        public virtual object Clone()
        {
            var clone = (MonConnectionData)MemberwiseClone();
            clone.PropertyChanged = null;
            clone.ErrorsChanged = null;
            return clone;
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> and, since the value's errors may have changed,
        /// <see cref="ErrorsChanged"/>.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// True when any property breaks one of its validation rules.
        /// </summary>
        public bool HasErrors => GetType().GetProperties().Any(p => GetErrors(p.Name).Cast<object>().Any());

        /// <summary>
        /// Messages of the rules the property's current value breaks.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            var property = string.IsNullOrEmpty(propertyName) ? null : GetType().GetProperty(propertyName);
            if (property == null || property.GetIndexParameters().Length > 0 || !property.IsDefined(typeof(MonValidationAttribute), true))
                return Array.Empty<string>();
            return MonPropertyValidation.GetErrors(this, propertyName, property.GetValue(this));
        }
    }
}
