using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Client;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.License;
using Briretec.Mos.Stores;
using ReactiveUI;
using System;

namespace Briretec.Mos.Administrator.Mvvm.Connection.ViewModel
{
  /// <summary>
  /// Represents View Model of connection item.
  /// </summary>
  public class MonConnectionItemViewModel : MonViewModelBase<MonManagerConnectionData>, IMonCollectionItemViewModelBase
  {
    #region Private fields

    /// <summary>
    /// Backing store for Opacity property.
    /// </summary>
    private Double _opacity;
    /// <summary>
    /// Backing store for IsHiddenInSearchResult property.
    /// </summary>
    Boolean? _isHiddenInSearchResult;

    /// <summary>
    /// Backing store for IsSelected property.
    /// </summary>
    Boolean _isSelected;

    #endregion


    #region Common properties

    /// <summary>
    /// Gets the index info.
    /// </summary>
    public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);

    /// <summary>
    /// Gets or sets the opacity.
    /// </summary>
    public double Opacity
    {
      // Opacity raises a change notification only when the value actually changes.
      get { return _opacity; }
      set { this.RaiseAndSetIfChanged(ref _opacity, value); }
    }

    /// <summary>
    /// Gets or sets the IsHiddenInSearchResult.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is hidden in search result; otherwise, <c>false</c>.
    /// </value>
    public bool? IsHiddenInSearchResult
    {
      // This value is nullable. Search is disabled for connections, so the collection never sets
      // it from a search.
      get { return _isHiddenInSearchResult; }
      set
      {
        this.RaiseAndSetIfChanged(ref _isHiddenInSearchResult, value);
      }
    }

    /// <summary>
    /// Gets the icon.
    /// </summary>
    public Object Icon { get { return null; } }

    /// <summary>
    /// Gets the icon text.
    /// </summary>
    public String IconText { get { return null; } }

    /// <summary>
    /// Gets the IsSelected value.
    /// </summary>
    public Boolean IsSelected
    {
      // Setting IsSelected raises PropertyChanged only on change, so setting the same value again
      // produces no notification.
      get { return _isSelected; }
      set { this.RaiseAndSetIfChanged(ref _isSelected, value); }
    }
    #endregion
  }
}
