/*
 * Appends grid rows and columns to a property page view model's Rows and Columns collections to
 * describe its layout. Entries already present are kept, so each call adds to them.
 */
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer
{
    public static class MonMarkupUtils
    {
        public static readonly GridLength InputColumnWidth = GridLength.Star;

        public static void CreatedBlocksMarkup(this MonPropertyPageViewModel page, int blockCount, GridLength firstColumnSize, GridLength secondColumnSize, int numberOfRows = 10, bool stretchLastRow = false)
        {
            for (var i = 0; i < numberOfRows; i++)
            {
                var row = new MonPropertyRowViewModel();
                // Only the final row gets star height so that it takes the leftover space. The
                // other rows keep the height they were constructed with.
                if(stretchLastRow && i == numberOfRows-1)
                {
                    row.Height = new GridLength(1, GridUnitType.Star);
                }
                page.Rows.Add(row);
            }

            // Each block is a pair of columns. Even indexes take firstColumnSize and odd ones take
            // secondColumnSize, so blockCount 2 gives first, second, first, second.
            var columnCount = blockCount * 2;
            for (var i = 0; i < columnCount; i++)
            {
                var column = new MonPropertyColumnViewModel
                {
                    Width = i % 2 == 0 ? firstColumnSize : secondColumnSize,
                };
                page.Columns.Add(column);
            }
        }

        /// <summary>
        /// Blocks of a label column (auto) and an input column (star) over the default ten rows.
        /// </summary>
        public static void CreatedBlocksMarkup(this MonPropertyPageViewModel page, int blockCount = 1) =>
            page.CreatedBlocksMarkup(blockCount, GridLength.Auto, GridLength.Star);

        public static void CreateWideMarkup(this MonPropertyPageViewModel page)
        {
            // One star row and one star column make a single cell filling the page.
            page.Rows.Add(new MonPropertyRowViewModel { Height = new GridLength(1, GridUnitType.Star) });
            page.Columns.Add(new MonPropertyColumnViewModel { Width = new GridLength(1, GridUnitType.Star) });
        }
    }
}
