namespace Briretec.Mos.Administrator.Mvvm.Common
{
    /// <summary>
    /// View model of a model of a known type; covariant, so it can be read as a less derived model.
    /// </summary>
    public interface IMonKnownViewModel<out TModel> : IMonViewModelBase
    {
        TModel Model { get; }
    }
}
