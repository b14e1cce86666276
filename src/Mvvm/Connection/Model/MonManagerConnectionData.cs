/*
 * Adds a stable Guid identity and a validated display name that raises change notification to the
 * base connection settings. A new instance gets a fresh Guid, while Json.NET uses the private
 * constructor to restore the stored one. FillConnectionData copies the name as well when the
 * target is of this type.
 */
using System;
using Briretec.Mos.Client;
using Briretec.Mos.Core.Annotations;
using Briretec.Mos.Core.Aspects;
using Briretec.Mos.Core.Validation;
using Newtonsoft.Json;

namespace Briretec.Mos.Administrator.Mvvm.Connection.Model
{
    public class MonManagerConnectionData : MonConnectionData
    {
        private string _name = "Connection";

        public MonManagerConnectionData()
        {
            Guid = Guid.NewGuid();
        }
        
        [JsonConstructor]
        private MonManagerConnectionData(Guid guid)
        {
            Guid = guid;
        }

        public override void FillConnectionData(MonConnectionData connectionData)
        {
            base.FillConnectionData(connectionData);

            if (connectionData is MonManagerConnectionData managerConnectionData)
            {
                // A target of the plain base type receives only the base settings, because it has
                // no name.
                managerConnectionData.Name = Name;
            }
        }

        public Guid Guid { get; private set; }

        [MonBlankValidation(FieldName = "Connection name")]
        [MonMaximumLengthValidation(FieldName = "Connection name")]
        public string Name
        {
            get => _name;
	        [MonSetterValidationAspect]
	        set
            {
                // Returning early on an equal value avoids raising a change notification when
                // nothing changed.
                if (value == _name)
                    return;
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }
    }
}
