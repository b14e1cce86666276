namespace Briretec.Mos.Administrator.Mvvm.Common
{
    /// <summary>
    /// Answer of a Resolve* step; IsCancel stops the operation.
    /// </summary>
    public interface IMonResolveResult
    {
        bool IsCancel { get; }
    }
}
