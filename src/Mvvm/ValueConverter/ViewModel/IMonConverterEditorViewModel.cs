using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.Model;
using Briretec.Mos.Core.Converters;

namespace Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel
{
    /// <summary>
    /// Editor of a value converter: the chosen kind and the converter made for it.
    /// </summary>
    public interface IMonConverterEditorViewModel : IMonKnownViewModel<MonConverterEditorModel>
    {
        MonValueConverterType SelectedConverterType { get; set; }

        IMonValueConverterPrototype Result { get; }
    }
}
