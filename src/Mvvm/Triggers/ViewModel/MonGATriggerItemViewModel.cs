/*
 * Shows one trigger of the group-action trigger list and edits its data source. The display text
 * is rebuilt from the trigger's ID whenever the model or that ID changes. InitializeCore creates
 * the edit-source command. The command opens the tag selector at the trigger's current source tag,
 * and on OK it writes the chosen object's weak path back to Source. Dispose runs the base cleanup
 * first and then releases the command.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Briretec.Common.Infrastructure.Errors;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Transactions;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Triggers.ViewModel
{
    public class MonGATriggerItemViewModel : MonSimplifiedCollectionItem<IMonGroupActionExpressionTrigger>
    {
        private readonly IMonContext _context;

        private ICommand _editDataSourceCommand;

        public MonGATriggerItemViewModel(IMonContext context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        public override void Dispose()
        {
            base.Dispose();

            // The command stays null if InitializeCore never ran, so disposal only releases it
            // when it was created.
            var c = EditDataSourceCommand;
            if (c == null) return;

            c.DisposeCommand();
        }

        protected override IObservable<MonValueChanging<MonAlphanumericExpression>> DisplayTextChanged(
            IMonGroupActionExpressionTrigger model)
        {
            // Each change of Model or its ID emits a MonValueChanging carrying Id and an
            // alphanumeric expression generated from the ID's text.
            var expressionIsValid = this.WhenAnyValue(x => x.Model, x => x.Model.ID,
                (md, id) =>
                    new MonValueChanging<MonAlphanumericExpression>(Id, MonAlphanumericExpression.GenerateFromString(id.Text)));

            return expressionIsValid;
        }

        protected override void InitializeCore(IMonGroupActionExpressionTrigger model)
        {
            base.InitializeCore(model);

            // Executable only while the model is a data trigger; periodic triggers have no source.
            EditDataSourceCommand = ReactiveCommand.CreateFromTask(async () =>
                    await EditDataSourceHandler(),
                EditDataSourceCanExecute());
        }

        private async Task EditDataSourceHandler()
        {
            // Any model that is not a data trigger makes the handler throw rather than open the
            // selector.
            var dt = Model as MonGroupActionExpressionDataTrigger;

            if (dt == null)
            {
                throw new SomethingWentWrongException(@"Unexpected model type");
            }
            
            // The stored weak path is resolved to a tag in the context so that the selector can
            // open at that tag's full object path.
            var tag = dt.Source.FindSimilarObject<MonTag>(_context);
            var path = tag.GetObjectPath();

            var dialog = await MonContextObjectSelectionTreeViewModel.ShowTagsSelector(_context, path);

            // Any result other than Ok leaves Source unchanged.
            if (dialog.Result == MonEditorDialogResult.Ok)
            {
                dt.Source = dialog.Selection.GetObjectWeakPath();
            }
        }

        private IObservable<bool> EditDataSourceCanExecute()
        {
            // Re-evaluated whenever Model is replaced, so the command switches between enabled and
            // disabled as the trigger type changes.
            return this.WhenAnyValue(x => x.Model).Select(m => m is MonGroupActionExpressionDataTrigger);
        }

        #region Properties

        public ICommand EditDataSourceCommand
        {
            get => _editDataSourceCommand;
            private set => this.RaiseAndSetIfChanged(ref _editDataSourceCommand, value);
        }

        #endregion
    }
}
