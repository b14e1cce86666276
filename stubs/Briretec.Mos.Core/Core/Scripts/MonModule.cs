// Stand-in for the maker's core library: script modules.
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// Shared script code (functions, constants) that expressions include by
    /// <see cref="MonExpression.Include"/>. Kept in <see cref="MonScriptManager.Modules"/>.
    /// </summary>
    public class MonModule : MonTextIdObject
    {
        private string _code = string.Empty;

        public MonModule(MonTextId id) : base(id)
        {
        }

        public override MonObjectType ObjectType => MonObjectType.Module;

        /// <summary>
        /// The name, shown on the General page above the code.
        /// </summary>
        [Category("General")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public new MonTextId ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        /// <summary>
        /// Script text of the module.
        /// </summary>
        [Category("General")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value ?? string.Empty);
        }
    }
}
