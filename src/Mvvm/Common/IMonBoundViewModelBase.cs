namespace Briretec.Mos.Administrator.Mvvm.Common
{
    /// <summary>
    /// View model that knows the view model it belongs to (its bound); FindBound walks this chain.
    /// </summary>
    public interface IMonBoundViewModelBase : IMonViewModelBase
    {
        object Bound { get; }
    }
}
