// Stand-in for the maker's core library: triggers of expressions.
using System;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Tags;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// Runs the expression when the value of a tag changes. The configuration keeps the tag by its
    /// path ("Group1.Tag1"); the tag itself is found in the context when first asked for.
    /// </summary>
    public class MonDataTrigger : MonExpressionTrigger
    {
        private MonTag _source;
        private string _sourcePath;

        public MonDataTrigger(MonTextId id) : base(id)
        {
        }

        /// <summary>
        /// The tag whose changes run the expression; null when the stored path names no tag.
        /// Changed through <see cref="SetDataSource"/>.
        /// </summary>
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonIgnore]
        public MonTag Source
        {
            get
            {
                if (_source == null && !string.IsNullOrEmpty(_sourcePath) && Context != null)
                    _source = _sourcePath.GetWeakPathToTag(".").FindSimilarObject<MonTag>(Context);
                return _source;
            }
            private set => SetProperty(ref _source, value);
        }

        /// <summary>
        /// Path of the tag as the configuration keeps it.
        /// </summary>
        [JsonProperty("Source")]
        private string SourcePathJson
        {
            get => _source != null ? _source.GetObjectWeakPath().GetTagObviousPath(".") : _sourcePath;
            set
            {
                _sourcePath = value;
                _source = null;
            }
        }

        /// <summary>
        /// Makes <paramref name="source"/> the tag that runs the expression (one undoable step).
        /// </summary>
        public void SetDataSource(MonTag source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            _sourcePath = null;
            Source = source;
        }
    }
}
