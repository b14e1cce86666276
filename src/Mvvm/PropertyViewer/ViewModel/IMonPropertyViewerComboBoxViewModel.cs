/*
 * Declares a generic combo box editor and four specializations that fix its value type to an enum,
 * a data type, a boolean or a string, each adding no members of its own.
 */
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.DataTypes;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    /// <summary>
    /// A combo box editor; the chosen item's value is the edited value.
    /// </summary>
    public interface IMonPropertyViewerComboBoxViewModel<TTarget> : IMonPropertyViewerInputControlViewModel<TTarget>
    {
        IEnumerable<MonComboBoxItemViewModel> Items { get; }
    }

    /// <summary>
    /// Values are typed as System.Enum, so this one interface serves every enum type.
    /// </summary>
    public interface IMonPropertyViewerEnumComboBoxViewModel : IMonPropertyViewerComboBoxViewModel<System.Enum>
    {
    }

    public interface IMonPropertyViewerDataTypeComboBoxViewModel : IMonPropertyViewerComboBoxViewModel<MonDataType>
    {
    }

    public interface IMonPropertyViewerBooleanComboBoxViewModel : IMonPropertyViewerComboBoxViewModel<bool>
    {
    }

    public interface IMonPropertyViewerTextComboBoxViewModel : IMonPropertyViewerComboBoxViewModel<string>
    {
    }
}
