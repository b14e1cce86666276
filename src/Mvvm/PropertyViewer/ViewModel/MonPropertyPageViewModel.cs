/*
 * Builds the view model for one property page. Properties are grouped by subcategory. Those
 * without a subcategory get editors from the bound viewer, are laid out in a grid of blocks, rows
 * and columns, and land in Editors. Each subcategory becomes a nested page in SubPages. Rows and
 * Columns are always created. Editors and SubPages stay null when they would be empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using MoreLinq;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Core.Metadata;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyPageViewModel : MonPropertyViewerChildViewModel<IMonViewModelBase, MonPropertyViewerObjectInfo>
    {
        private string _title;
        private MonOrderedObservableCollection<IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>> _editors;
        private MonOrderedObservableCollection<MonPropertyRowViewModel> _rows;
        private MonOrderedObservableCollection<MonPropertyColumnViewModel> _columns;
        private MonOrderedObservableCollection<MonPropertyPageViewModel> _subPages;

        /// <summary>
        /// The collections are disposed after the base, and with null checks, because Editors and
        /// SubPages are left null when nothing was generated.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            Editors?.Dispose();
            Rows?.Dispose();
            Columns?.Dispose();
            SubPages?.Dispose();
        }

        protected override void InitializeCore(MonPropertyViewerObjectInfo model)
        {
            base.InitializeCore(model);

            // The viewer generates both the editors and the page markup below.
            var viewer = this.FindBound<IMonPropertyViewerViewModel>();


            var rows = new List<MonPropertyRow>();

            // Metadata.SubCategory takes precedence over a MonSubCategoryAttribute on the
            // descriptor. On a page that is itself a subcategory, every key is null, so nesting
            // stops at one level.
            var subCategories = model.Properties.GroupBy(x =>
            {
                if (model.IsSubCategory)
                    return null;
                if (x.Metadata.SubCategory != null)
                    return x.Metadata.SubCategory;
                return x.Descriptor.Attributes.OfType<MonSubCategoryAttribute>().FirstOrDefault()?.Name;
            }).ToList();

            // Only uncategorized properties with a GUI editor get editors here. rows.Count passes
            // the number of rows produced so far to the generator.
            foreach (var property in subCategories.Where(x => x.Key == null).SelectMany(x => x).ToList())
            {
                if (property.Metadata.HasGuiEditor)
                {
                    var row = new List<MonPropertyRow>();
                    viewer.GeneratePropertyEditor(this, model, property, row, rows.Count);
                    rows.AddRange(row);

                    // Each property with a GUI editor must produce at least one row. Otherwise the
                    // whole page fails.
                    if (!row.Any())
                    {
                        throw new InvalidOperationException("Property editor is not presented for " +
                                                            property.Descriptor.Name + " property");
                    }
                  
                }
            }

            var editors = new List<IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>>();
            // Rows and Columns must exist before GeneratePageMarkup runs. The layout loop below
            // throws unless that call leaves enough entries in them.
            Rows = new MonOrderedObservableCollection<MonPropertyRowViewModel>();
            Columns = new MonOrderedObservableCollection<MonPropertyColumnViewModel>();
            viewer.GeneratePageMarkup(this);



            // A row whose NextBlock is true starts a new block. Blocks sit side by side. The row
            // index i restarts at 0 in each block, while the column offset keeps growing. Example:
            // block 0 has rows of 2 and 1 editors, and block 1 has one row of 1 editor. Block 0
            // places editors at (row 0, col 0), (row 0, col 1) and (row 1, col 0), and its width
            // is 2. Block 1 places its editor at (row 0, col 2).
            var blocks = rows.Segment(x => x.NextBlock);
            int column = 0;
            int blockNumber = 0;
            foreach (var block in blocks)
            {
                int i=0;
                foreach (var blockRow in block)
                {
                    for (int j=0; j<blockRow.Count; j++)
                    {
                        var c = blockRow[j];
                        int colIndex = column+j;

                        // Rows must hold at least as many entries as the tallest block has rows.
                        if (i >= Rows.Count)
                        {
                            throw new InvalidOperationException("Row is not presented");
                        }
                        // Columns must hold at least the total width of all blocks.
                        if (colIndex >= Columns.Count)
                        {
                            throw new InvalidOperationException("Column is not presented");
                        }
                       
                        c.SetPosition(blockNumber, j, i, colIndex);
                        editors.Add(c);
                    }

                    i++;

                }

                // The block width is its widest row, with a floor of 1, so every block advances
                // the column offset by at least one.
                int maxColsPerBlock = 1;

                block.ForEach(row =>
                {
                    maxColsPerBlock = Math.Max(maxColsPerBlock, row.DesiredColumns);
                });
                column += maxColsPerBlock;
                blockNumber++;

            }



            if (editors.Any())
            {
                Editors = new MonOrderedObservableCollection<IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>>(editors);
            }
            
            var pages = new List<MonPropertyPageViewModel>();


            // Each subcategory becomes a child page that holds only its own properties. The true
            // flag marks it as a subcategory, so its properties are not grouped again.
            foreach (var pageProperties in subCategories.Where(x=>x.Key!=null))
            {
                var subModel = new MonPropertyViewerObjectInfo(model.TargetType, pageProperties.ToList(), true);

                var page = new MonPropertyPageViewModel
                {
                    Title = pageProperties.Key,
                };

                // The parent link is set before Initialize, since InitializeCore on the child
                // resolves the viewer with FindBound.
                page.SetBound(this);
                page.Initialize(subModel);
                pages.Add(page);
            }

            if (pages.Any())
            {
                SubPages = new MonOrderedObservableCollection<MonPropertyPageViewModel>(pages);
            }
        }

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public MonOrderedObservableCollection<IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>> Editors
        {
            get { return _editors; }
            private set { this.RaiseAndSetIfChanged(ref _editors, value); }
        }

        public MonOrderedObservableCollection<MonPropertyRowViewModel> Rows
        {
            get { return _rows; }
            private set { this.RaiseAndSetIfChanged(ref _rows, value); }
        }

        public MonOrderedObservableCollection<MonPropertyColumnViewModel> Columns
        {
            get { return _columns; }
            private set { this.RaiseAndSetIfChanged(ref _columns, value); }
        }

        public MonOrderedObservableCollection<MonPropertyPageViewModel> SubPages
        {
            get { return _subPages; }
            private set { this.RaiseAndSetIfChanged(ref _subPages, value); }
        }
    }
}
