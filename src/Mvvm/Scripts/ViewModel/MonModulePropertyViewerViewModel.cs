/*
 * Customises the module property page. The page is laid out as blocks with an auto-sized and a
 * star-sized column. The Code property gets its own label row plus a full-width code editor row,
 * while every other property uses the base editor.
 */
using Avalonia.Markup.Xaml.Styling;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using ReactiveUI;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
  public class MonModulePropertyViewerViewModel : MonPropertyViewerViewModel
  {
    public override void GeneratePageMarkup(MonPropertyPageViewModel page)
    {
      MonMarkupUtils.CreatedBlocksMarkup(page, 1, Avalonia.Controls.GridLength.Auto, Avalonia.Controls.GridLength.Star, 3, true);
    }

    public override void GeneratePropertyEditor(
            MonPropertyPageViewModel bound,
            MonPropertyViewerObjectInfo model,
            MonPropertyViewerPropertyInfo property,
            List<MonPropertyRow> rows,
            int editorCount)
    {

      // The code label and editor take two rows of their own in place of the base editor.
      if (property.Descriptor.Name == nameof(MonModule.Code))
      {
        // Для кода модуля выделяем отдельную строку и создаем отдельный редактор
        rows.Add(new MonPropertyRow(MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)));
        // Label and editor sit in separate rows, so the code editor starts on a new row below its
        // label.
        rows.Add(CreateCodeEditor(bound));
      }
      else
      {
        base.GeneratePropertyEditor(bound, model, property, rows, editorCount);
      }
    }

    MonPropertyRow CreateCodeEditor(MonPropertyPageViewModel bound)
    {

      MonPropertyRow codeRow = new MonPropertyRow();

      MonPropertyViewerCodeEditorViewModel<MonModule> codeEditor = new MonPropertyViewerCodeEditorViewModel<MonModule>();
      codeEditor.SetBound(bound);


      // The accessor maps any Code change to Unit as a refresh signal, reads Code for display and
      // writes edits back to Code.
      MonInputPropertyAccessor<MonModule, string> inputCodePhraseAccessor =
        new MonInputPropertyAccessor<MonModule, string>(

          x => x.WhenAnyValue(y => y.Code).Select(y => Unit.Default),
          x => x.Code,
          (exp, code) => exp.Code = code);

      // Spanning two columns lets the editor use the label and value columns together.
      codeEditor.GridColumnSpan = 2;
      codeEditor.Initialize(
        inputCodePhraseAccessor);

      codeRow.Add(codeEditor);
      return codeRow;
    }

  }
}
