namespace Briretec.Mos.Administrator.Mvvm.Common
{
    /// <summary>
    /// Bound view model whose bound has a known type; covariant in the bound.
    /// </summary>
    public interface IMonKnownBoundViewModel<out TBound> : IMonBoundViewModelBase
    {
        TBound KnownBound { get; }
    }
}
