// Stand-in for the maker's core library: settings of group actions.
using System.ComponentModel;
using Briretec.Mos.Core.Converters;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Group action settings for objects with a value converter (page "Converter").
    /// </summary>
    public abstract class MonConverterGroupActionSettings : MonHistoryObjectGroupActionSettings
    {
        private bool _modifyConverter;
        private IMonValueConverterPrototype _converterPrototype;

        [Category("Converter")]
        [DisplayName("Modify converter")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool ModifyConverter
        {
            get => _modifyConverter;
            set => SetProperty(ref _modifyConverter, value);
        }

        /// <summary>
        /// The converter each object gets a copy of; null removes the converter.
        /// </summary>
        [Category("Converter")]
        [DisplayName("Converter")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public IMonValueConverterPrototype ConverterPrototype
        {
            get => _converterPrototype;
            set => SetProperty(ref _converterPrototype, value);
        }

        public override bool CanPerform() => base.CanPerform() || ModifyConverter;
    }
}
