/*
 * Manages the connection list shown to the user, taking items from a connection manager. It
 * creates, edits and deletes connections through dialogs raised via interaction handlers, and
 * saves every change by calling the manager's EndEdit. InitializeCore builds the edit command and
 * restores the previously selected connection. After that, each selection addition writes the
 * chosen item's Guid back to the model and saves it. Search is switched off and copy, cut and
 * paste are disabled, while save failures are caught and shown in an error message box instead of
 * being rethrown.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Interactions;
using Briretec.Mos.License;
using Briretec.Mos.Stores;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.Connection.ViewModel
{
  /// <summary>
  /// Represents View Model of connections collection.
  /// </summary>
  public class MonConnectionCollectionViewModel : MonCommonCollectionViewModel<MonConnectionItemViewModel, MonConnectionManager, MonManagerConnectionData, int, int>
  {
    /// <summary>
    /// Backing store for EditConnectionCommand property.
    /// </summary>
    ICommand _editConnectionCommand;

    #region Common properties

    /// <summary>
    /// Gets or sets edit connection command.
    /// </summary>
    public ICommand EditConnectionCommand
    {
      get { return _editConnectionCommand; }
      set { this.RaiseAndSetIfChanged(ref _editConnectionCommand, value); }
    }
    #endregion

    /// <inheritdoc/>
    public override void Dispose()
    {
      // EditConnectionCommand is assigned only in InitializeCore, so it is still null if the view
      // model was never initialized; the null-conditional call covers that case.
      base.Dispose();
      //if not null
      this.EditConnectionCommand?.DisposeCommand();
    }

    #region Command handlers

    /// <summary>
    /// Handles command <c>EditConnection</c>.
    /// </summary>
    async Task EditConnectionHandler()
    {
      //get first selected item
      var item = SelectedItems.First();
      // Model is the live connection object held by the manager; the dialog below works on a
      // clone, so cancelling leaves the original unchanged.
      var data = item.Model;

      //make a copy of data
      var clone = (MonManagerConnectionData)data.Clone();
      //create VM with the copy of data
      MonEditConnectionSettingsViewModel vm = new MonEditConnectionSettingsViewModel();
      // The editor is bound to the clone only; nothing reaches the manager unless the dialog
      // returns true.
      vm.Initialize(clone);

      //...and send it to the back
      //if dialog editor return True
      if (await MonInteractions.ShowEditConnectionWindow.Handle(vm))
      {//copy data to the original item
        // Writes the edited values back into the original data object, so the existing item view
        // model and its position in the list stay the same.
        clone.FillConnectionData(data);

        // If EndEdit throws, the edited values stay applied in memory and the user sees the
        // exception message in an error box.
        try
        {
          //end edit the original item
          this.Model.EndEdit();
          //select changed item
          SelectItem(item);
        }
        catch (Exception exc)
        {//error has been recieved during store operation => show message box
          // The same save-error text is used for edit, selection and delete failures, with the
          // exception message formatted into it.
          var msgBoxVM = MonMessageBoxViewModel.Show(string.Format(Resources.Error_MonConnectionCollectionViewModel_connection_data_file_could_not_be_saved, exc.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
          await MonInteractions.ShowMessageBox.Handle(msgBoxVM);
        }
      }
    }
    /// <summary>
    /// Handlers run only while this is true, which is why EditConnectionHandler can call First() on
    /// SelectedItems without checking for an empty selection.
    /// </summary>
    private IObservable<bool> EditConnectionCanExecute()
    {
      // Combines both values into one result, e.g. editable with 0 selected gives false and
      // editable with 2 selected gives true.
      return this.WhenAnyValue(
    vm => vm.IsEditable,
    sel => sel.SelectedItems.Count,
    (editable, count) => editable && count > 0);
    }
    #endregion

    /// <inheritdoc/>
    protected override Func<MonConnectionItemViewModel, bool> CheckSearchCriteriaFunction { get => item => true; }
    /// <inheritdoc/>
    protected override Func<bool> IsSearchEnabled { get => () => false; }

    #region Overriden methods

    /// <inheritdoc/>
    protected override IEnumerable<MonManagerConnectionData> GetItems()
    {
      // The collection's items come directly from the manager's Connections list.
      return Model.Connections;
    }

    /// <inheritdoc/>
    protected override void InitializeCore(MonConnectionManager model)
    {
      // Base initialization runs first; the lines below read SourceItems and the model.
      base.InitializeCore(model);

      //create commands
      this.EditConnectionCommand = ReactiveCommand.CreateFromTask(async () => await this.EditConnectionHandler(), this.EditConnectionCanExecute());

      //select last selected connection by default
      var selectedItem = this.SourceItems.FirstOrDefault(x => x.Model.Guid == model.LastSelectedConnection);
      // FirstOrDefault yields null when no item's Guid matches LastSelectedConnection, for example
      // when that connection was deleted, and null is then passed to SelectItem.
      this.SelectItem(selectedItem);
    }

    /// <inheritdoc/>
    protected override bool DefaultIsEditable => true;
    /// <inheritdoc/>
    protected override bool ShouldSelectAfterDelete => true;

    /// <inheritdoc/>
    protected override async void SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      //base action realization
      base.SelectedItemsChanged(sender, e);

      //store last selected connection
      if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null && e.NewItems.Count > 0)
      {
        // Only the last added item is stored, so if NewItems holds [A, B], B's Guid becomes
        // LastSelectedConnection.
        var item = (MonConnectionItemViewModel)e.NewItems[e.NewItems.Count - 1];
        if (item != null)
        {//store presentation settings
          // The selection is saved to the model immediately, so each selection change triggers a
          // save.
          this.Model.LastSelectedConnection = item.Model.Guid;

          try
          {//end edit
            // A failed save here does not undo the selection or the stored Guid.
            this.Model.EndEdit();
          }
          catch (Exception exc)
          {//show message box
            var msgBoxVM = MonMessageBoxViewModel.Show(string.Format(Resources.Error_MonConnectionCollectionViewModel_connection_data_file_could_not_be_saved, exc.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
            // The method is async void, so the message box is awaited after the base handler has
            // already run.
            await MonInteractions.ShowMessageBox.Handle(msgBoxVM);
          }
        }
      }
    }

    /// <inheritdoc/>
    protected override MonConnectionItemViewModel CreateItemViewModel()
    {
      // Instances are created bare; the base class is responsible for attaching their model data.
      return new MonConnectionItemViewModel();
    }

    /// <inheritdoc/>
    protected override async Task<MonResolveNewItemResult<MonManagerConnectionData>> ResolveCreateNewItem(object p)
    {
      // The default name comes from GetNextUniqueId, which is given the type's display name and
      // the names of all existing connections.
      MonResolveNewItemResult<MonManagerConnectionData> result;
      //create editor ViewModel
      var uniqueName = MonMosUtils.GetNextUniqueId(MonMosUtils.GetDisplayName(typeof(MonManagerConnectionData), true), this.Model.Connections.Select(x => new MonTextId(x.Name)));

      // The new connection exists only locally until the dialog is confirmed.
      MonManagerConnectionData newConnection = new MonManagerConnectionData()
      {
        Name = uniqueName.Text
      };


      MonEditConnectionSettingsViewModel vm = new MonEditConnectionSettingsViewModel();
      //create VM with the new data
      vm.Initialize(newConnection);

      //...and send it to the back
      //if dialog editor return True
      if (await MonInteractions.ShowEditConnectionWindow.Handle(vm))
      {//store new item to the back
        // The connection is added to the manager only after confirmation; a cancelled dialog
        // leaves the manager untouched.
        this.Model.NewConnection(newConnection);

        //and return created new item
        result = new MonResolveNewItemResult<MonManagerConnectionData>(newConnection, false);
      }
      else
      {//else return NULL
        // Cancel is reported as a null item with the second argument set to true.
        result = new MonResolveNewItemResult<MonManagerConnectionData>(null, true);
      }
      return result;
    }
    /// <inheritdoc/>
    protected override async Task<MonResolveDeleteItemsResult<MonConnectionItemViewModel>> ResolveDeleteItems(IList<MonConnectionItemViewModel> requiredItems)
    {
      //show message box
      string conIdsText = string.Join(",", requiredItems.Select(x => x.Model.Name));
      // All selected names are joined into one prompt, e.g. "Main,Backup" for two connections.
      var msgBoxVM = MonMessageBoxViewModel.Show(string.Format(Resources.Msg_MonConnectionCollectionViewModel_Do_you_want_to_delete_connection, conIdsText), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.YesNo, MonMessageBoxImage.Question);

      //await message box dialog
      if (await MonInteractions.ShowMessageBox.Handle(msgBoxVM) == MonMessageBoxResult.Yes)
      {//delete it in model
        try
        {
          // Deletes run one by one; if one throws, earlier deletions stay done, the rest are
          // skipped and the null result below is returned.
          foreach (var item in requiredItems)
          {
            Model.DeleteConnection(item.Model);
          }
          // The full requested list is returned only when every deletion succeeded.
          return new MonResolveDeleteItemsResult<MonConnectionItemViewModel>(requiredItems);
        }
        catch (Exception exc)
        {//show message
          var msgBox1VM = MonMessageBoxViewModel.Show(string.Format(Resources.Error_MonConnectionCollectionViewModel_connection_data_file_could_not_be_saved, exc.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
          await MonInteractions.ShowMessageBox.Handle(msgBox1VM);
        }
      }

      // Reached when the user answers No or when a deletion failed.
      return new MonResolveDeleteItemsResult<MonConnectionItemViewModel>(null, true);
    }

    /// <inheritdoc/>
    protected override int GetClipboardContainer()
    {

      // Clipboard operations are not supported for connections.
      throw new NotSupportedException();
    }

    /// <inheritdoc/>
    protected override Task<MonResolveCopyDataResult<int>> ResolveCopyData(IList<MonConnectionItemViewModel> requiredItems)
    {
      // Copy is unsupported; CopyItemsCanExecute never produces a value.
      throw new NotSupportedException();
    }
    /// <inheritdoc/>
    protected override IObservable<bool> CopyItemsCanExecute()
    {
      // Observable.Never emits no value, so the copy command never receives a true can-execute
      // signal.
      return Observable.Never<bool>();
    }

    /// <inheritdoc/>
    protected override Task<MonResolveCopyDataResult<int>> ResolveCutData(IList<MonConnectionItemViewModel> requiredItems)
    {
      // Cut is unsupported, matching the cut can-execute below.
      throw new NotSupportedException();
    }
    /// <inheritdoc/>
    protected override IObservable<bool> CutCanItemsExecute()
    {
      // No value is ever emitted, so cut cannot become enabled.
      return Observable.Never<bool>();
    }

    /// <inheritdoc/>
    protected override Task<MonResolvePasteItemsResult<MonManagerConnectionData>> ResolvePasteAfterCopy(MonClipboardData<int, int> clipboard)
    {
      // Paste after copy is unsupported.
      throw new NotSupportedException();
    }
    /// <inheritdoc/>
    protected override Task<MonResolvePasteItemsResult<MonManagerConnectionData>> ResolvePasteAfterCut(MonClipboardData<int, int> clipboard)
    {
      // Paste after cut is unsupported.
      throw new NotSupportedException();
    }
    /// <inheritdoc/>
    protected override IObservable<bool> PasteItemsCanExecute()
    {
      // Never emits, so paste stays disabled alongside copy and cut.
      return Observable.Never<bool>();
    }

    #endregion
  }
}
