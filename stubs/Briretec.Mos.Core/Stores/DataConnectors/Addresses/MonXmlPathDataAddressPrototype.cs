// Stand-in for the maker's store library: connector addresses.
using System.Collections.Generic;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Stores.XmlJsonFile;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Address of a value in the XML answer of a REST requester, picked by XPath; text "xpath:PATH;type=T".
    /// With validation the path must be a valid XPath expression.
    /// </summary>
    public class MonXmlPathDataAddressPrototype : MonConnectorAddressPrototypeBase, IMonCommonPathDataAddress
    {
        private string _path = "/value";

        public MonXmlPathDataAddressPrototype(MonPrototypeSettings settings, MonConnectorType connectorType) : base(settings, connectorType)
        {
        }

        public override MonConnectorAddressType AddressType => MonConnectorAddressType.XmlPath;

        public string Path
        {
            get => _path;
            set
            {
                if (ValidationEnabled && MonPathSyntax.GetXPathError(value) is { } error)
                    throw new MonValidationException(GetType().GetProperty(nameof(Path)), error);
                SetTextProperty(ref _path, value, nameof(Path));
            }
        }

        protected override string MainText => Path;

        protected internal override void ReadText(string main, IList<KeyValuePair<string, string>> options) => Path = main.Trim();
    }
}
