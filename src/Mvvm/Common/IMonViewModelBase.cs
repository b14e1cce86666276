using System;
using System.ComponentModel;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    /// <summary>
    /// View model whose model is known only as an object; initialized once with its model.
    /// </summary>
    public interface IMonViewModelBase : INotifyPropertyChanged, IDisposable
    {
        event EventHandler<EventArgs> Initialized;

        bool IsInitialized { get; }

        object UnknownModel { get; }

        void InitializeUnknown(object model);
    }
}
