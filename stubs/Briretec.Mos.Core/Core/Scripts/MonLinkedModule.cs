// Stand-in for the maker's core library: modules included by expressions.
using System;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// An expression's link to a module it includes. Its id is the module's stamp, so a link
    /// follows the module through renames. The configuration keeps the module's id; after loading
    /// or copying, the module is found in the context's script manager when first asked for.
    /// </summary>
    public class MonLinkedModule : MonTrackingObject, IMonUniqueObject<MonStampId>
    {
        private MonModule _module;
        private readonly MonTextId _moduleId;

        public MonLinkedModule(MonModule module)
        {
            _module = module ?? throw new ArgumentNullException(nameof(module));
            _moduleId = module.ID;
        }

        /// <summary>
        /// A link to the module named <paramref name="moduleId"/>, found later (loading, copying).
        /// </summary>
        public MonLinkedModule(MonTextId moduleId)
        {
            _moduleId = moduleId ?? throw new ArgumentNullException(nameof(moduleId));
        }

        public override MonObjectType ObjectType => MonObjectType.Item;

        /// <summary>
        /// The included module; null while no module of the stored id exists.
        /// </summary>
        public MonModule Module =>
            _module ??= Context?.ScriptManager?.Collection.GetItemById(_moduleId);

        /// <summary>
        /// Id of the included module (its current name once found).
        /// </summary>
        public MonTextId ModuleId => Module?.ID ?? _moduleId;

        /// <summary>
        /// Stamp id of the module; the link's own stamp while the module is not found.
        /// </summary>
        public MonStampId ID
        {
            get => Module != null ? MonStampId.CreateFrom(Module) : new MonStampId(Stamp);
            set => throw new NotSupportedException("The id of a module link is the stamp of its module.");
        }

        public override MonIdBase GetId() => ID;
    }
}
