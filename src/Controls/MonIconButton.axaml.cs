using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using System.ComponentModel;

namespace Briretec.Mos.Administrator.Controls
{
    /// <summary>
    /// Background behaviour options for an icon button.
    /// </summary>
    public enum MonButtonType
    {
        /// <summary>
        /// A transparent background button which has a background 
        /// when the mouse pointer hovers over or the button is pressed.
        /// </summary>
        Transparent,

        /// <summary>
        /// A button without any background.
        /// </summary>
        NoBackground
    }

    /// <summary>
    /// Icon button whose look comes from the MonIconButton styles. Pointer-over and checked states
    /// change the background of the template part PART_ContentControl, so the template must contain
    /// a ContentControl with that name.
    /// </summary>
    public class MonIconButton : ContentControl
    {
        /// <summary>
        /// Defines the <see cref="Icon"/> property.
        /// </summary>
        public static readonly StyledProperty<object> IconProperty =
            AvaloniaProperty.Register<MonIconButton, object>(nameof(Icon));

        /// <summary>
        /// Defines the <see cref="IconDock"/> property.
        /// </summary>
        public static readonly StyledProperty<Dock?> IconDockProperty =
            AvaloniaProperty.Register<MonIconButton, Dock?>(nameof(IconDock), Dock.Left, defaultBindingMode: BindingMode.OneTime);

        /// <summary>
        /// Defines the <see cref="IconWidth"/> property.
        /// </summary>
        public static readonly StyledProperty<double?> IconWidthProperty =
            AvaloniaProperty.Register<MonIconButton, double?>(nameof(IconWidth));

        /// <summary>
        /// Defines the <see cref="IconHeight"/> property.
        /// </summary>
        public static readonly StyledProperty<double?> IconHeightProperty =
            AvaloniaProperty.Register<MonIconButton, double?>(nameof(IconHeight));

        /// <summary>
        /// Defines the <see cref="IconTemplate"/> property.
        /// </summary>
        public static readonly StyledProperty<ControlTemplate?> IconTemplateProperty =
            AvaloniaProperty.Register<MonIconButton, ControlTemplate?>(nameof(IconTemplate));

        /// <summary>
        /// Defines the <see cref="ShowText"/> property.
        /// </summary>
        public static readonly StyledProperty<bool?> ShowTextProperty =
            AvaloniaProperty.Register<MonIconButton, bool?>(nameof(ShowText), true);

        static MonIconButton()
        {
        }

        [Category("Common")]
        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Registered with Dock.Left, but the control's style sets Top, so Top is what appears
        /// unless a local value or more specific style overrides it. Bindings to this property
        /// default to OneTime, so only the first bound value is applied unless the binding sets its
        /// own mode.
        /// </summary>
        [Category("Common")]
        public Dock? IconDock
        {
            get { return GetValue(IconDockProperty); }
            set { SetValue(IconDockProperty, value); }
        }

        /// <summary>
        /// Null leaves the icon width unset. The help class style sets 16.
        /// </summary>
        [Category("Common")]
        public double? IconWidth
        {
            get { return GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        [Category("Common")]
        public double? IconHeight
        {
            get { return GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }

        [Category("Common")]
        public ControlTemplate? IconTemplate
        {
            get { return GetValue(IconTemplateProperty); }
            set { SetValue(IconTemplateProperty, value); }
        }

        /// <summary>
        /// Registered default is true, but the control's style sets False, so text stays hidden
        /// unless this is set explicitly. Null is also accepted.
        /// </summary>
        [Category("Common")]
        public bool? ShowText
        {
            get { return GetValue(ShowTextProperty); }
            set { SetValue(ShowTextProperty, value); }
        }
    }
}
