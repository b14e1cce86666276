// Stand-in for the maker's core library: one row of a tags CSV file.
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.Tags;

namespace Briretec.Mos.Core.CsvAction
{
    /// <summary>
    /// One tag as a CSV row (CsvHelper maps the properties by name, header row first). Groups and
    /// device groups are dotted paths below the root; Address and Converter are the texts the
    /// device's address parser and the converter parser read; empty DataType keeps the address's type.
    /// </summary>
    public class MonCsvTag
    {
        public string TagGroup { get; set; }
        public string Tag { get; set; }
        public string DeviceGroup { get; set; }
        public string Device { get; set; }
        public string Address { get; set; }
        public string DataType { get; set; }
        public bool IsStrict { get; set; }
        public int UpdateRate { get; set; }
        public MonTagAccessRights Access { get; set; }
        public string Converter { get; set; }
        public string Comment { get; set; }
        public MonChangeTrigger ChangeTrigger { get; set; }
    }
}
