/*
 * Supplies the nested view model for typed-value properties. The presenter creates a
 * MonTypedValueObjectViewModel, whose initialisation chooses the offered data types by whether the
 * value is required.
 */
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Core.Common;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonTypedValueObjectViewModel : MonViewModelBase<IMonTypedValueObject>
    {
        private List<MonComboBoxItemViewModel> _supportedTypes;

        protected override void InitializeCore(IMonTypedValueObject model)
        {
            base.InitializeCore(model);

            // The cast throws InvalidCastException if the model does not also implement
            // IMonCommonTypedValueObject; required values get DataTypeItems, optional ones
            // DataTypeItemsWithNull.
            SupportedTypes = ((IMonCommonTypedValueObject) model)
                .IsRequired
                ? MonStandardEditorBuilderBase.DataTypeItems
                : MonStandardEditorBuilderBase.DataTypeItemsWithNull;
        }

        public List<MonComboBoxItemViewModel> SupportedTypes
        {
            get => _supportedTypes;
            private set
            {
                this.RaiseAndSetIfChanged(ref _supportedTypes, value);
            }
        }
    }

    public class MonPropertyViewerTypedValueViewModel : MonPropertyViewerPresenterControlViewModel<MonTypedValueObjectViewModel, IMonTypedValueObject>
    {
        protected override MonTypedValueObjectViewModel CreateInnerViewModel(IMonTypedValueObject model)
        {
            // The model is not used here; the presenter base passes it in through
            // InitializeUnknown right after creation.
            return new MonTypedValueObjectViewModel();
        }
    }
}
