/*
 * A generic collection-item view model that adds display and selection state to MonViewModelBase.
 * Each setter goes through ReactiveUI's RaiseAndSetIfChanged, so change notifications fire only
 * when the new value differs from the stored one.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    public class MonCollectionItem<TModel> : MonViewModelBase<TModel>, IMonCollectionItemViewModelBase
    {
        /// <summary>
        /// Starts at 1, so a new item is fully opaque until something lowers it.
        /// </summary>
        private double _opacity = 1;

        public double Opacity
        {
            get => _opacity;
            set => this.RaiseAndSetIfChanged(ref _opacity, value);
        }
        
        // special variable (true, false, null (neutral))
        private bool? _isHiddenInSearchResult;
        public bool? IsHiddenInSearchResult
        {
            get => _isHiddenInSearchResult;
            set => this.RaiseAndSetIfChanged(ref _isHiddenInSearchResult, value);
        }

        private object _icon;

        public object Icon
        {
            get => _icon;
            set => this.RaiseAndSetIfChanged(ref _icon, value);
        }

        private string _iconText;

        public string IconText
        {
            get => _iconText;
            set => this.RaiseAndSetIfChanged(ref _iconText, value);
        }

        
        private bool _isSelected;

        /// <summary>
        /// Get-only and created once per item, so it never raises a change notification.
        /// </summary>
        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);

        public bool IsSelected
        {
            get => _isSelected;
            set => this.RaiseAndSetIfChanged(ref _isSelected, value);
        }
    }
}
