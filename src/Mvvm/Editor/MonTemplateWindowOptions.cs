/*
 * Holds an editor template view model with optional window sizes. The view model is required and
 * checked at construction, while each size stays null when the caller passes none.
 */
using System;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Editor
{
    public class MonTemplateWindowOptions
    {
        public MonTemplateWindowOptions(IMonEditorTemplateViewModel viewModel, double? width = null, double? height = null, double? minWidth = null, double? minHeight = null)
        {
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            Width = width;
            Height = height;
            MinWidth = minWidth;
            MinHeight = minHeight;
        }

        public IMonEditorTemplateViewModel ViewModel { get; }
        public double? Width { get; }
        public double? Height { get; }
        public double? MinWidth { get; }
        public double? MinHeight { get; }
    }
}
