/*
 * Represents one workspace module entry, with a title and icon derived from its module type and a
 * selection flag for the view. The parent workspace is fixed at construction. The icon is looked
 * up in the application's resources on first read and then cached.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Core.ObjectModel.Collections;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel
{
    public class MonModuleItemViewModel : MonViewModelBase<MonModuleType>, IMonKnownBoundViewModel<MonWorkspaceViewModel>, IMonIndexInfoProvider
    {
        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);
        
        /// <summary>
        /// The parent is stored as given, and unlike SetBound in documents, no null check is made
        /// here.
        /// </summary>
        public MonModuleItemViewModel(MonWorkspaceViewModel parent)
        {
            KnownBound = parent;
        }
        
        public object Bound => KnownBound;
        public MonWorkspaceViewModel KnownBound { get; }

        public string Title => MonExtensionUtils.ToTitle(Model);

        private object _icon;
                
        public object Icon { 
            get
            {
                if (_icon != null)
                {
                    return _icon;
                }

                // Each listed module type maps to a resource key. Any other value, including
                // Unspecified, throws ArgumentOutOfRangeException from the getter.
                var key = Model switch
                {
                    MonModuleType.Users => "User_16x",
                    MonModuleType.Roles => "Roles_16x",
                    MonModuleType.Devices => "Devices_16x",
                    MonModuleType.Tags => "Tag_16x",
                    MonModuleType.OpcUa => "OpcUa_16x",
                    MonModuleType.ServerManager => "General_16x",
                    MonModuleType.Stores => "Stores_16x",
                    MonModuleType.TimeSeries => "TimeSeries_16x",
                    MonModuleType.Scripts => "Scripts_16x",
                    _ => throw new ArgumentOutOfRangeException()
                };

                // If the key is not found, _icon stays null, so the getter returns null and
                // repeats the lookup on the next read.
                Application.Current.TryFindResource(key, out _icon);

                return _icon;
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set => this.RaiseAndSetIfChanged(ref _isSelected, value);
        }
    }
}
