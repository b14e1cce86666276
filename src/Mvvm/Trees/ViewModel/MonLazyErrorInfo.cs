/*
 * Result of a model's error handler: whether a lazy-load failure is shown, and the loader's
 * replacement title.
 */
#pragma warning disable 1591
namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public class MonLazyErrorInfo
    {
        public MonLazyErrorInfo(bool isError, string loaderTitle)
        {
            IsError = isError;
            LoaderTitle = loaderTitle;
        }

        public bool IsError { get; }
        
        public string LoaderTitle { get; }
    }
}
