using System;
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    /// <summary>
    /// The owner of property pages: its selected object is what the editors of its pages edit.
    /// </summary>
    public interface IMonPropertyViewerViewModel : IMonViewModelBase
    {
        IMonViewModelBase SelectedObject { get; }

        void BuildEditors(Type type);

        void GeneratePageMarkup(MonPropertyPageViewModel page);

        void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount);
    }
}
