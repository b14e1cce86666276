/*
 * One row of editors in a property page layout, stored as a plain list of editor view models.
 */
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyRow : List<IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>>
    {
        public MonPropertyRow()
        {
        }

        public MonPropertyRow(IEnumerable<IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>> collection) : base(collection)
        {
        }

        public MonPropertyRow(IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel> control) : base(new[] { control })
        {
        }

        /// <summary>
        /// A row asks for one grid column per editor it holds.
        /// </summary>
        public int DesiredColumns => this.Count;

        /// <summary>
        /// When true, the page layout starts a new block of rows at this row, placed to the right
        /// of the previous block.
        /// </summary>
        public bool NextBlock { get; set; }
    }
}
