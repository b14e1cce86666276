/*
 * Builds the Avalonia styles for the property viewer. It adds a margin converter resource, styles
 * that bind panels, items presenters and tab controls to data-context members such as Margin,
 * GridRow, Editors and Pages, and fixed layout setters for buttons, text fields, editor controls
 * and code editors. BuildPropertyViewerStyles creates an empty Styles and passes it to
 * PopulatePropertyViewerStyles, which fills it in order through one shared XamlIlContext. Each
 * style, setter, template or binding under construction is pushed as the context parent before its
 * markup extensions are resolved, and popped afterwards. The helper methods depend on that
 * push/pop nesting staying balanced.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Styling;
using AvaloniaEdit;
using Briretec.Mos.Administrator.Controls;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Converters;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using System;

namespace CompiledAvaloniaXaml
{
    internal partial class qm
    {
        /// <summary>
        /// Fills the given Styles in place, appending in a fixed order, so later styles in the list
        /// can override earlier ones that match the same control.
        /// </summary>
        public static void PopulatePropertyViewerStyles(IServiceProvider serviceProvider, Styles styles)
        {
            // The avares URI passed here is the base URI that the font setter further down reads
            // through IUriContext.
            XamlIlContext.Context<Styles> context = new XamlIlContext.Context<Styles>(serviceProvider, new object[] { qm.uj.Singleton }, "avares://mosadmin/Styles/PropertyViewer.axaml");
            context.RootObject = styles;
            context.IntermediateRoot = styles;
            // The root stays on the parent stack for the whole method, so StaticResourceExtension
            // lookups can walk up to styles.Resources.
            context.PushParent(styles);

            // This resource must be added before the StaticResourceExtension for
            // "BlockMarginConverter" further down runs, or that lookup has nothing to find. The
            // block margin is 50 on the left and 0 on the other sides.
            styles.Resources.Add("BlockMarginConverter", new MonPropertySelectorBlockMarginConverter()
            {
                BlockMargin = new Thickness(50, 0, 0, 0)
            });

            // A matching panel takes its margin from a "Margin" member of its data context,
            // resolved by name through reflection at run time.
            Style editorWrapStyle = new Style(x => x.OfType<Panel>().Class("class-propertyviewer-editor-wrap"));
            context.PushParent(editorWrapStyle);
            editorWrapStyle.Setters.Add(CreateBindingSetter(context, Layoutable.MarginProperty, new ReflectionBindingExtension("Margin")));
            context.PopParent();
            styles.Add(editorWrapStyle);

            // Matches only ContentPresenters that are direct children of a Grid named
            // PART_EditorGrid somewhere inside an items presenter with the editors class. Each
            // presenter places itself in that grid from its item's GridRow, GridColumn and
            // GridColumnSpan.
            Style editorPresenterStyle = new Style(x => x.OfType<ItemsPresenter>().Class("class-propertyviewer-editors").Descendant().OfType<Grid>().Name("PART_EditorGrid").Child().OfType<ContentPresenter>());
            context.PushParent(editorPresenterStyle);
            editorPresenterStyle.Setters.Add(CreateBindingSetter(context, Grid.RowProperty, new ReflectionBindingExtension("GridRow")));
            editorPresenterStyle.Setters.Add(CreateBindingSetter(context, Grid.ColumnProperty, new ReflectionBindingExtension("GridColumn")));
            editorPresenterStyle.Setters.Add(CreateBindingSetter(context, Grid.ColumnSpanProperty, new ReflectionBindingExtension("GridColumnSpan")));
            Setter marginSetter = new Setter();
            context.PushParent(marginSetter);
            marginSetter.Property = Layoutable.MarginProperty;
            // This binding has no path, so it binds to the data context itself, and the converter
            // maps that object to a Margin.
            ReflectionBindingExtension marginBinding = new ReflectionBindingExtension();
            context.PushParent(marginBinding);
            // The target property is set only while ProvideValue runs and is cleared straight
            // after, so later lookups do not see a stale target.
            context.ProvideTargetProperty = XamlIlHelpers.dtn();
            object converter = new StaticResourceExtension("BlockMarginConverter").ProvideValue(context);
            context.ProvideTargetProperty = null;
            marginBinding.Converter = (IValueConverter)converter;
            // The binding is popped before ProvideBinding runs, so the setter is the parent while
            // the binding value is produced.
            context.PopParent();
            marginSetter.Value = ProvideBinding(context, marginBinding);
            context.PopParent();
            editorPresenterStyle.Setters.Add(marginSetter);
            context.PopParent();
            styles.Add(editorPresenterStyle);

            Style editorsStyle = new Style(x => x.OfType<ItemsPresenter>().Class("class-propertyviewer-editors"));
            context.PushParent(editorsStyle);
            // The panel template's content is deferred, so each presenter that applies it gets its
            // own panel instance.
            editorsStyle.Setters.Add(new Setter(ItemsPresenterBase.ItemsPanelProperty, new ItemsPanelTemplate()
            {
                Content = Defer(context, qm.XamlClosure_77.Build)
            }));
            editorsStyle.Setters.Add(CreateBindingSetter(context, ItemsPresenterBase.ItemsProperty, new ReflectionBindingExtension("Editors")));
            // Editors is bound twice: once as the items and once for visibility. The presenter is
            // hidden only when Editors is null, so an empty but non-null collection stays visible.
            ReflectionBindingExtension editorsVisibleBinding = new ReflectionBindingExtension("Editors");
            editorsVisibleBinding.Converter = ObjectConverters.IsNotNull;
            editorsStyle.Setters.Add(CreateBindingSetter(context, Visual.IsVisibleProperty, editorsVisibleBinding));
            context.PopParent();
            styles.Add(editorsStyle);

            Style pagesStyle = new Style(x => x.OfType<TabControl>().Class("class-propertyviewer-pages"));
            context.PushParent(pagesStyle);
            pagesStyle.Setters.Add(CreateBindingSetter(context, ItemsControl.ItemsProperty, new ReflectionBindingExtension("Pages")));
            // The header template has no DataType, so it is applied to any page item. The content
            // template below is limited to MonPropertyPageViewModel.
            pagesStyle.Setters.Add(CreateTemplateSetter(context, ItemsControl.ItemTemplateProperty, null, qm.XamlClosure_78.Build));
            pagesStyle.Setters.Add(CreateTemplateSetter(context, TabControl.ContentTemplateProperty, typeof(MonPropertyPageViewModel), qm.XamlClosure_79.Build));
            context.PopParent();
            styles.Add(pagesStyle);

            Style subgroupPagesStyle = new Style(x => x.OfType<TabControl>().Class("class-propertyviewer-pages-subgroup"));
            context.PushParent(subgroupPagesStyle);
            subgroupPagesStyle.Setters.Add(CreateBindingSetter(context, ItemsControl.ItemsProperty, new ReflectionBindingExtension("Pages")));
            subgroupPagesStyle.Setters.Add(CreateTemplateSetter(context, ItemsControl.ItemTemplateProperty, null, qm.XamlClosure_82.Build));
            // The content template is built inline rather than through CreateTemplateSetter.
            // Unlike that helper, the template is not pushed as context parent while its content
            // is deferred.
            subgroupPagesStyle.Setters.Add(new Setter(TabControl.ContentTemplateProperty, new DataTemplate()
            {
                DataType = typeof(MonPropertyPageViewModel),
                Content = Defer(context, qm.XamlClosure_83.Build)
            }));
            context.PopParent();
            styles.Add(subgroupPagesStyle);

            Style buttonStyle = new Style(x => x.OfType<MonIconButton>().Class("class-propertyviewer-button"));
            context.PushParent(buttonStyle);
            buttonStyle.Setters.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1, 1, 1, 1)));
            Setter borderBrushSetter = new Setter();
            context.PushParent(borderBrushSetter);
            borderBrushSetter.Property = TemplatedControl.BorderBrushProperty;
            // The border brush comes from the "MonBorderNormalBrush" resource and is resolved
            // once, when these styles are built.
            context.ProvideTargetProperty = XamlIlHelpers.dtq();
            object borderBrush = new StaticResourceExtension("MonBorderNormalBrush").ProvideValue(context);
            context.ProvideTargetProperty = null;
            borderBrushSetter.Value = borderBrush;
            context.PopParent();
            buttonStyle.Setters.Add(borderBrushSetter);
            // With a 24 by 24 button and a 16 by 16 icon, the leftover space is (24 - 16) / 2 = 4
            // units on each side, and the 1-unit border sits within it.
            buttonStyle.Setters.Add(new Setter(Layoutable.WidthProperty, 24.0));
            buttonStyle.Setters.Add(new Setter(Layoutable.HeightProperty, 24.0));
            buttonStyle.Setters.Add(new Setter(MonIconButton.IconWidthProperty, 16.0));
            buttonStyle.Setters.Add(new Setter(MonIconButton.IconHeightProperty, 16.0));
            buttonStyle.Setters.Add(new Setter(Layoutable.MarginProperty, new Thickness(2, 0, 0, 0)));
            context.PopParent();
            styles.Add(buttonStyle);

            // Styles holding only constant setters need no context parent, because no markup
            // extension is resolved for them.
            Style textFieldStyle = new Style(x => x.OfType<TextBox>().Class("class-propertyviewer-textfield"));
            textFieldStyle.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            textFieldStyle.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            styles.Add(textFieldStyle);

            Style textBlockEditorStyle = new Style(x => x.OfType<TextBlock>().Class("class-propertyviewer-editor"));
            textBlockEditorStyle.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            textBlockEditorStyle.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            styles.Add(textBlockEditorStyle);

            Style comboBoxEditorStyle = new Style(x => x.OfType<ComboBox>().Class("class-propertyviewer-editor"));
            comboBoxEditorStyle.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            comboBoxEditorStyle.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            styles.Add(comboBoxEditorStyle);

            // This style has a selector but no setters, so it changes nothing on matching grids.
            styles.Add(new Style(x => x.OfType<Grid>().Class("class-propertyviewer-editor")));

            Style checkBoxEditorStyle = new Style(x => x.OfType<CheckBox>().Class("class-propertyviewer-editor"));
            checkBoxEditorStyle.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            checkBoxEditorStyle.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            styles.Add(checkBoxEditorStyle);

            Style radioButtonEditorStyle = new Style(x => x.OfType<RadioButton>().Class("class-propertyviewer-editor"));
            radioButtonEditorStyle.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            radioButtonEditorStyle.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            styles.Add(radioButtonEditorStyle);

            // The codeeditor class is styled for both TextBox and TextEditor. For a TextBox,
            // Return and Tab are typed into the text instead of moving focus or triggering default
            // actions.
            Style codeTextBoxStyle = new Style(x => x.OfType<TextBox>().Class("class-propertyviewer-codeeditor"));
            codeTextBoxStyle.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            codeTextBoxStyle.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch));
            codeTextBoxStyle.Setters.Add(new Setter(TextBox.AcceptsReturnProperty, true));
            codeTextBoxStyle.Setters.Add(new Setter(TextBox.AcceptsTabProperty, true));
            styles.Add(codeTextBoxStyle);

            Style codeEditorStyle = new Style(x => x.OfType<TextEditor>().Class("class-propertyviewer-codeeditor"));
            // The comma-separated list gives fallback fonts, resolved against the context base
            // URI.
            codeEditorStyle.Setters.Add(new Setter(TemplatedControl.FontFamilyProperty, new FontFamily(((IUriContext)context).BaseUri, "Consolas,Menlo,Monospace")));
            codeEditorStyle.Setters.Add(new Setter(TextEditor.WordWrapProperty, false));
            codeEditorStyle.Setters.Add(new Setter(TextEditor.ShowLineNumbersProperty, true));
            codeEditorStyle.Setters.Add(new Setter(TextEditor.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto));
            // The vertical scroll bar is always shown, while the horizontal one appears only when
            // needed, since word wrap is off.
            codeEditorStyle.Setters.Add(new Setter(TextEditor.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Visible));
            styles.Add(codeEditorStyle);

            // Balances the push of styles at the start of the method.
            context.PopParent();
            // The name scope is attached only when the root is a StyledElement, but Complete is
            // called in either case.
            if ((object)styles is StyledElement element)
            {
                NameScope.SetNameScope(element, context.AvaloniaNameScope);
            }
            context.AvaloniaNameScope.Complete();
        }

        /// <summary>
        /// Convenience entry point that returns a new, fully populated Styles.
        /// </summary>
        public static Styles BuildPropertyViewerStyles(IServiceProvider serviceProvider)
        {
            Styles styles = new Styles();
            PopulatePropertyViewerStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Resolves the binding with a temporary target property, then clears it so the shared
        /// context holds no target between calls. The caller decides what is on the parent stack at
        /// that moment.
        /// </summary>
        private static Binding ProvideBinding(XamlIlContext.Context<Styles> context, ReflectionBindingExtension extension)
        {
            context.ProvideTargetProperty = XamlIlHelpers.dtq();
            Binding binding = extension.ProvideValue(context);
            context.ProvideTargetProperty = null;
            return binding;
        }

        /// <summary>
        /// Pushes the new setter as parent while its binding is provided, so the extension sees the
        /// setter as its owner. It pops the setter before returning, leaving the stack as it found
        /// it.
        /// </summary>
        private static Setter CreateBindingSetter(XamlIlContext.Context<Styles> context, AvaloniaProperty property, ReflectionBindingExtension extension)
        {
            Setter setter = new Setter();
            context.PushParent(setter);
            setter.Property = property;
            setter.Value = ProvideBinding(context, extension);
            context.PopParent();
            return setter;
        }

        /// <summary>
        /// A null dataType leaves the template's DataType unset, so the template is not restricted
        /// by data type. The build delegate runs later through Defer, not at style construction.
        /// </summary>
        private static Setter CreateTemplateSetter(XamlIlContext.Context<Styles> context, AvaloniaProperty property, Type dataType, Func<IServiceProvider, object> build)
        {
            Setter setter = new Setter();
            context.PushParent(setter);
            setter.Property = property;
            DataTemplate template = new DataTemplate();
            context.PushParent(template);
            if (dataType != null)
            {
                template.DataType = dataType;
            }
            template.Content = Defer(context, build);
            context.PopParent();
            setter.Value = template;
            context.PopParent();
            return setter;
        }

        /// <summary>
        /// Wraps build in a deferred factory that keeps this context, so template content is
        /// created each time the template is applied instead of once here.
        /// </summary>
        private static Func<IServiceProvider, object> Defer(XamlIlContext.Context<Styles> context, Func<IServiceProvider, object> build)
        {
            return XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<IControl>(build, context);
        }
    }
}
