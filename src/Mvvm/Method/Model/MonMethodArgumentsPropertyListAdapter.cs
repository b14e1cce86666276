/*
 * Connects a method's argument collection to the property list. It supplies a factory for the
 * input or output argument collection view model, a fixed page layout, and a custom editor for an
 * argument's data type. The flag given to the constructor never changes afterwards, and it decides
 * which collection kind the factory produces.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Method.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyList.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Method;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Method.Model
{
    /// <summary>
    /// Класс, реализующий интерфейс <see cref="IMonPropertyListAdapter"/>
    /// для свойства типа <see cref="IMonMethodArgumentCollection"/>.
    /// </summary>
    public class MonMethodArgumentsPropertyListAdapter :
        MonPropertyListAdapter<IMonCollectionViewModelBase>
    {
        /// <summary>
        /// True selects input arguments and false selects output arguments. It is read on every
        /// call of the factory returned by CreateCollection.
        /// </summary>
        private readonly bool _inputArguments;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public MonMethodArgumentsPropertyListAdapter([NotNull] IObservable<IMonViewModelBase> selector, 
            bool inputArguments)
            : base(selector, null)
        {
            _inputArguments = inputArguments;
        }

        /// <summary>
        /// The lambda runs once per call, so each call creates a new collection view model bound to
        /// the given property list; nothing is cached.
        /// </summary>
        public override Func<IMonPropertyListViewModel, IMonCollectionViewModelBase> CreateCollection => 
            bound =>
        {
            if (_inputArguments)
            {
                var returnValue = new MonInputMethodArgumentCollectionViewModel();
                returnValue.SetBound(bound);
                return returnValue;
            }

            // Reached only when the adapter was built for output arguments.
            var returnValue2 = new MonOutputMethodArgumentCollectionViewModel();
            returnValue2.SetBound(bound);
            return returnValue2;
        };

        private void GeneratePageGridHandler(MonPropertyPageViewModel page)
        {
            // Every page gets the same layout: an auto-sized length, a star length that takes the
            // remaining space, and fixed numeric settings.
            MonMarkupUtils.CreatedBlocksMarkup(page, 1, GridLength.Auto,
                new GridLength(1.0, GridUnitType.Star), 10, false);
        }

        public override Action<MonPropertyPageViewModel> GeneratePageMarkup => 
            GeneratePageGridHandler;


        private void GenerateCustomEditorHandler(IMonPropertyListViewModel propertyList, 
            MonPropertyPageViewModel page,
            MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property, 
            List<MonPropertyRow> rows, int rowsCount)
        {
            // Only the DataType property gets a row here; for any other property the handler adds
            // nothing to rows.
            if (property.Descriptor.Name == nameof(IMonMethodArgument.DataType))
            {
                rows.Add(CreateDataTypeEditor(page, property));
            }
        }

        public override Action<IMonPropertyListViewModel, MonPropertyPageViewModel, MonPropertyViewerObjectInfo, 
            MonPropertyViewerPropertyInfo, List<MonPropertyRow>, int> GenerateCustomEditor => 
            GenerateCustomEditorHandler;

        // создаем редактор свойств типа данных аргумента
        private MonPropertyRow CreateDataTypeEditor(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            // The row starts with the property's display label, and the combo box is appended
            // after it.
            var returnValue = new MonPropertyRow { MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property) };

            var content = new MonPropertyViewerDataTypeComboBoxViewModel<IMonMethodArgument>(
                MonStandardEditorBuilderBase.DataTypeItems);
            content.SetBound(bound);

            // The accessor gives the combo box an observable that fires Unit whenever the
            // argument's DataType changes, a getter, and a setter that writes the chosen type back
            // to the argument.
            var accessor = new MonInputPropertyAccessor<IMonMethodArgument, MonDataType>(
                x => x.WhenAnyValue(y => y.DataType).Select(y => Unit.Default),
                x => x.DataType, (prot, value) => prot.DataType = value);
            content.Initialize(accessor);

            returnValue.Add(content);
            return returnValue;
        }
    }
}
