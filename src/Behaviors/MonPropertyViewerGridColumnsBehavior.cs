/*
 * Rebuilds a Grid's rows and columns from its page view model whenever the DataContext changes.
 * The row heights and column widths come from the view model's Rows and Columns.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Xaml.Interactivity;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;

namespace Briretec.Mos.Administrator.Behaviors
{
    public class MonPropertyViewerGridColumnsBehavior : Behavior<Grid>
    {
        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.DataContextChanged += AssociatedObjectOnDataContextChanged;
            }

            base.OnAttached();
        }

        private void AssociatedObjectOnDataContextChanged(object sender, EventArgs e)
        {
            // A null DataContext, passed while a page template is recycled, is skipped; any other
            // DataContext than a MonPropertyPageViewModel throws.
            var viewModel = AssociatedObject?.DataContext as MonPropertyPageViewModel;
            if (viewModel == null)
            {
                if (AssociatedObject?.DataContext == null) return;
                throw new InvalidOperationException("Could not find page view model");
            }

            if (AssociatedObject != null)
            {
                // Definitions are cleared first, so a new DataContext replaces the layout instead
                // of adding to it. For example, a page with 2 rows and 3 columns yields exactly 2
                // RowDefinitions and 3 ColumnDefinitions, each using the Height or Width given.
                AssociatedObject.RowDefinitions.Clear();
                foreach (var x in viewModel.Rows)
                {
                    AssociatedObject.RowDefinitions.Add(
                        new RowDefinition(x.Height));
                }

                AssociatedObject.ColumnDefinitions.Clear();
                foreach (var x in viewModel.Columns)
                {
                    AssociatedObject.ColumnDefinitions.Add(
                        new ColumnDefinition(x.Width));
                }
            }
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.DataContextChanged -= AssociatedObjectOnDataContextChanged;
            }

            base.OnDetaching();
        }
    }
}
