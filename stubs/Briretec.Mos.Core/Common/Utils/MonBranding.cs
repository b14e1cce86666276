// Stand-in for the maker's common library: names and links shown by the programs.
namespace Briretec.Common.Utils
{
    /// <summary>
    /// Names and links of the product family; <see cref="Current"/> is the branding in use.
    /// </summary>
    public class MonBranding
    {
        /// <summary>
        /// The branding in use. Can be replaced at start, before the names are first read.
        /// </summary>
        public static MonBranding Current { get; set; } = new MonBranding();

        /// <summary>
        /// Company shown in copyright notices.
        /// </summary>
        public string Company { get; set; } = "Briretec";

        /// <summary>
        /// Name of the graphical administration program (window titles, message boxes).
        /// </summary>
        public string GuiAppName { get; set; } = "Data Server Administrator";

        /// <summary>
        /// Where the documentation lives: an http(s) address, or anything else for the local
        /// Docs folder next to the program.
        /// </summary>
        public string DocsSiteUrl { get; set; } = "Docs";
    }
}
