// Stand-in for the maker's store library: connector addresses.
using System.Collections.Generic;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Address of a variable of a custom query template; text "variable:name;type=T".
    /// </summary>
    public class MonVariableAddressPrototype : MonConnectorAddressPrototypeBase, IMonVariableAddressPrototype
    {
        private string _variableName = "value";

        public MonVariableAddressPrototype(MonPrototypeSettings settings, MonConnectorType connectorType) : base(settings, connectorType)
        {
        }

        public override MonConnectorAddressType AddressType => MonConnectorAddressType.Variable;

        [MonBlankValidation]
        public string VariableName
        {
            get => _variableName;
            set
            {
                if (ValidationEnabled) MonPropertyValidation.Validate(this, nameof(VariableName), value);
                SetTextProperty(ref _variableName, value, nameof(VariableName));
            }
        }

        protected override string MainText => VariableName;

        protected internal override void ReadText(string main, IList<KeyValuePair<string, string>> options) => VariableName = main.Trim();
    }
}
