// Stand-in for the maker's core library: the time series of a configuration.
using System.Globalization;
using System.IO;
using Briretec.Mos.Client.ObjectModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Transactions;
using CsvHelper;

namespace Briretec.Mos.Core.TimeSeries
{
    /// <summary>
    /// Root of the time series tree; its CSV form is used for import and export of groups.
    /// </summary>
    public class MonTimeSeriesManager : MonTimeSeriesGroupBase, IMonManager, IMonReloadableManager
    {
        public MonTimeSeriesManager() : base(new MonTextId("TimeSeries"))
        {
        }

        public override MonObjectType ObjectType => MonObjectType.TimeSeriesManager;

        /// <summary>
        /// Takes over the groups and time series of a newly loaded manager (reload after reconnect or upload).
        /// </summary>
        public void ReplaceContent(IMonManager loaded) => TakeContent((MonTimeSeriesManager)loaded);

        /// <summary>
        /// The time series of <paramref name="group"/> and its sub-groups as CSV text with a header
        /// row (columns <see cref="MonTimeSeriesGroupBase.CsvColumns"/>, paths relative to the group).
        /// </summary>
        public static string ExportCsv(IMonTimeSeriesGroup group)
        {
            using var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new CsvWriter(text, CultureInfo.InvariantCulture))
            {
                foreach (var column in CsvColumns)
                {
                    writer.WriteField(column);
                }

                writer.NextRecord();
                ((MonTimeSeriesGroupBase)group).WriteCsv(writer, string.Empty);
            }

            return text.ToString();
        }
    }
}
