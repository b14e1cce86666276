/*
 * Supplies the property viewer for MonExpression objects: it chooses a layout for each page and
 * adds dedicated editors for the code, triggers, input and output arguments and imported modules.
 * The base class generates the standard editor for every property first. This class then appends
 * one extra row when the descriptor name matches one of the handled cases. Each added editor is
 * bound to its page and is fed an observable of SelectedObject, so it follows the current
 * selection instead of holding one fixed expression. The modules editor also reads the context's
 * script manager for its candidate list and for change notifications.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Joins;
using System.Reactive.Threading;
using System.Reactive.Concurrency;
using System.Reactive.PlatformServices;
using ReactiveUI;
using Avalonia;
using Avalonia.Threading;

using System.Collections.ObjectModel;
using CsvHelper.Configuration;
using Briretec.Mos.Core;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.Scripts.Model;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Administrator.Mvvm.Triggers.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Triggers.Model;
using Briretec.Mos.Administrator.Properties;
using static Briretec.Mos.Administrator.Utils.MonAdminUtils;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.Method;
using Briretec.Mos.Administrator.Mvvm.Method.Model;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.Model;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
    public class MonExpressionPropertyViewerViewModel : MonPropertyViewerViewModel
    {
        /// <summary>
        /// Read when the modules editor is built, and again each time that editor's bundle asks for
        /// the module list.
        /// </summary>
        private readonly IMonContext _context;

        public MonExpressionPropertyViewerViewModel(IMonContext context) => _context = context;

        public override void GeneratePageMarkup(MonPropertyPageViewModel page)
        {
            // Titles are compared exactly and are case-sensitive. Page titles contain spaces, such
            // as "Input Arguments", while the descriptor names handled below do not.
            if (page.Title == "Permissions"
                || page.Title == "Code"
                || page.Title == "Triggers"
                || page.Title == "Input Arguments"
                || page.Title == "Output Arguments"
                || page.Title == "Modules")
            {
                MonMarkupUtils.CreateWideMarkup(page);
            }
            else
            {
                // Every page title not listed above gets the block layout.
                MonMarkupUtils.CreatedBlocksMarkup(
                    page, 
                    1,
                    GridLength.Auto,
                    MonMarkupUtils.InputColumnWidth,
                    10,
                    false);
            }
        }

        public override void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount)
        {
            // Runs before the switch, so any rows the base adds come ahead of the dedicated editor
            // row.
            base.GeneratePropertyEditor(bound, model, property, rows, editorCount);
            // Descriptor names that match no case add nothing beyond what the base produced.
            switch (property.Descriptor.Name)
            {
                case "Code":
                    rows.Add(CreateCodeEditor(bound));
                    break;
                case "Triggers":
                    rows.Add(CreateTriggersEditor(bound));
                    break;
                case "InputArguments":
                    rows.Add(CreateArgumentsEditor(bound, true));
                    break;
                case "OutputArguments":
                    rows.Add(CreateArgumentsEditor(bound, false));
                    break;
                case "Modules":
                    rows.Add(CreateImportsEditor(bound));
                    break;
            }
        }

        private MonPropertyRow CreateCodeEditor(MonPropertyPageViewModel bound)
        {
            var row = new MonPropertyRow();
            var vm = new MonPropertyViewerCodeEditorViewModel<MonExpression>();
            vm.SetBound(bound);

            // The accessor maps every change of Code to Unit as a change signal. It reads Code
            // through the getter and writes edits back through the setter.
            var accessor = new MonInputPropertyAccessor<MonExpression, string>(
                x => x.WhenAnyValue(y => y.Code).Select(y => Unit.Default),
                x => x.Code,
                (exp, code) => exp.Code = code);

            vm.Initialize(accessor);

            row.Add(vm);
            return row;
        }

        private MonPropertyRow CreateTriggersEditor(MonPropertyPageViewModel bound)
        {
            var row = new MonPropertyRow();

            // The adapter receives the SelectedObject stream, so the list is rebuilt when the
            // selection changes.
            var adapter = new MonTriggersPropertyListAdapter(
                this.WhenAnyValue(x => x.SelectedObject));

            var editor = new MonTriggerPropertyList()
            {
                Hint = Resources.Text_PropertyList_AddPeriodicOrDataTrigger,
                GridColumnSpan = 2,
            };

            editor.SetBound(bound);
            editor.Initialize(adapter);

            editor.BuildEditors(typeof(MonDataTrigger));

            // The standard add button is set up for periodic triggers through its
            // CommandParameter. Data triggers get their own button below.
            editor.StandardAddButton.Title = Resources.Text_Button_AddPeriodic;
            editor.StandardAddButton.CommandParameter = typeof(MonPeriodicTrigger);

            // Tracks the editor's current Collection. While Collection is null, BlockedCommand
            // stands in, so the button always has a command even before a collection exists.
            var createDataCommand = editor.WhenAnyValue(x => x.Collection, x => x.Collection.CreateItemCommand,
                (col, cmd) => col?.CreateItemCommand ?? BlockedCommand);

            var createDataButton = new MonToolbarButtonViewModel()
            {
                Title = Resources.Text_Button_AddData,
                CommandParameter = typeof(MonDataTrigger)
            }; ;

            // Bound to this viewer rather than to the page, unlike the list editors.
            createDataButton.SetBound(this);
            createDataButton.Initialize(createDataCommand);

            // Placed at position 1 of the editor's toolbar.
            editor.Toolbar.Insert(1, createDataButton);

            row.Add(editor);
            return row;
        }

        private MonPropertyRow CreateArgumentsEditor(MonPropertyPageViewModel bound, bool inputArguments)
        {
            var row = new MonPropertyRow();

            // The flag selects whether the adapter exposes the expression's input arguments or its
            // output arguments.
            var adapter = new MonMethodArgumentsPropertyListAdapter(
                this.WhenAnyValue(x => x.SelectedObject), inputArguments);

            var hint = inputArguments ? Resources.Text_PropertyList_InputArgs : Resources.Text_PropertyList_OutputArgs;

            var editor = new MonPropertyListViewModel<IMonCollectionViewModelBase>()
            {
                Hint = hint,
                GridColumnSpan = 2
            };

            editor.SetBound(bound);
            editor.Initialize(adapter);

            // The input and output argument lists build the editors of their own argument type.
            editor.BuildEditors(inputArguments ? typeof(MonMethodInputArgument) : typeof(MonMethodOutputArgument));

            row.Add(editor);
            return row;
        }

        private MonPropertyRow CreateImportsEditor(MonPropertyPageViewModel bound)
        {
            var row = new MonPropertyRow();

            // Typed as a hierarchical node so that its ChildItemsChanged event can be used.
            // FromEventPattern attaches the handler when the stream is subscribed and detaches it
            // when the subscription is disposed.
            IMonHierarchicalNode<MonModule> scriptManager = _context.ScriptManager;
            var changed = Observable.FromEventPattern<IMonCollectionChangedArgs<MonModule>>(
                    x => scriptManager.ChildItemsChanged += x,
                    x => scriptManager.ChildItemsChanged -= x);

            // The module source lambda reads ScriptManager.Modules on each call. The selected
            // expression becomes null when the selected model is not a MonExpression. A module
            // counts as included when the expression's Collection holds an item whose id comes
            // from MonStampId.CreateFrom of that module. A null Collection counts as not included.
            var bundle = new MonReferenceListBundle<MonModule, MonExpression, MonLinkedModule>(
                null,
                () => _context.ScriptManager.Modules,
                changed,
                this.WhenAnyValue(x => x.SelectedObject).Select(obj => obj?.UnknownModel as MonExpression),
                linkedModule => linkedModule.Module,
                (exp, mod) => exp.Collection?.GetItemById(MonStampId.CreateFrom(mod)) != null);

            // Each module row is presented by a MonExpressionImportItemViewModel.
            var editor = new MonReferenceListViewModel<MonExpressionImportItemViewModel, MonReferenceListBundle<MonModule, MonExpression, MonLinkedModule>, MonModule, MonExpression, MonLinkedModule>
            {
                Hint = Resources.Text_ReferenceList_IncludedModules,
            };

            editor.SetBound(bound);
            editor.Initialize(bundle);

            row.Add(editor);
            return row;
        }
    }
}
