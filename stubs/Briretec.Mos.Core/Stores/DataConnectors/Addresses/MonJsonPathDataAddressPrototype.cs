// Stand-in for the maker's store library: connector addresses.
using System.Collections.Generic;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Stores.XmlJsonFile;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Address of a value in the JSON answer of a REST requester, picked by JSONPath; text "jsonpath:PATH;type=T".
    /// With validation the path must be a valid JSONPath expression.
    /// </summary>
    public class MonJsonPathDataAddressPrototype : MonConnectorAddressPrototypeBase, IMonCommonPathDataAddress
    {
        private string _path = "$.value";

        public MonJsonPathDataAddressPrototype(MonPrototypeSettings settings, MonConnectorType connectorType) : base(settings, connectorType)
        {
        }

        public override MonConnectorAddressType AddressType => MonConnectorAddressType.JsonPath;

        public string Path
        {
            get => _path;
            set
            {
                if (ValidationEnabled && MonPathSyntax.GetJsonPathError(value) is { } error)
                    throw new MonValidationException(GetType().GetProperty(nameof(Path)), error);
                SetTextProperty(ref _path, value, nameof(Path));
            }
        }

        protected override string MainText => Path;

        protected internal override void ReadText(string main, IList<KeyValuePair<string, string>> options) => Path = main.Trim();
    }
}
