/*
 * Describes one grid column of a property page layout, with an auto width by default and an index
 * info used for ordering.
 */
using System;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyColumnViewModel : MonViewModelBase<MonFakeModel>, IMonIndexInfoProvider
    {
        public GridLength Width { get; set; }= GridLength.Auto;
        
        /// <summary>
        /// Each column starts with a hybrid index of 1.
        /// </summary>
        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);
    }
}
