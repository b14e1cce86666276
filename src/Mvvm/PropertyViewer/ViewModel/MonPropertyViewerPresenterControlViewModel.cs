/*
 * Hosts a nested view model for the viewer's selected object. On each selection change it builds
 * an inner view model for a TSource model, initialises it and publishes it as Context. It clears
 * Context when the selection is not a TSource.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public abstract class MonPropertyViewerPresenterControlViewModel<TInnerViewModel, TSource> : MonPropertyViewerControlViewModel<MonPropertyViewerControlModel>, IMonPropertyViewerTemplateControlViewModel
        where TInnerViewModel : IMonViewModelBase
    {
        private TInnerViewModel _context;
        private object _unknownContext;

        protected MonPropertyViewerPresenterControlViewModel()
        {
        }

        protected abstract TInnerViewModel CreateInnerViewModel(TSource model);

        protected override void OwnerSelectionChanged(IMonViewModelBase selectedObject)
        {
            base.OwnerSelectionChanged(selectedObject);

            if (selectedObject?.UnknownModel is TSource model)
            {
                // A new inner view model is built on every selection change, even when the same
                // model is selected again.
                var contextViewModel = CreateInnerViewModel(model);
                // Initialised before being published, so bindings never see an uninitialised
                // context.
                contextViewModel.InitializeUnknown(model);
                Context = contextViewModel;
            }
            else
            {
                Context = default;
            }
        }

        public TInnerViewModel Context
        {
            get => _context;
            private set
            {
                // UnknownContext is updated first and holds the same instance typed as object, for
                // consumers that do not know the generic type.
                UnknownContext = value;
                this.RaiseAndSetIfChanged(ref _context, value);
            }
        }

        public object UnknownContext
        {
            get => _unknownContext;
            private set => this.RaiseAndSetIfChanged(ref _unknownContext, value);
        }
    }
}
