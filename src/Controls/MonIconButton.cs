/*
 * A button that exposes icon, text, icon size, docking, action icon and drop-down properties for
 * its template to use. It can also act as a two- or three-state toggle. When UseToggleMode is on,
 * each click moves IsChecked to its next state before the normal click processing runs. Every
 * assignment to IsChecked also updates the :checked, :unchecked and :indeterminate pseudo-classes
 * for styling.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Briretec.Mos.Administrator.Controls {
    public sealed class MonIconButton : Button {
        public static readonly StyledProperty<Drawing> IconProperty =
            AvaloniaProperty.Register<MonIconButton, Drawing>(nameof(Icon));

        public static readonly StyledProperty<string> TextProperty =
            AvaloniaProperty.Register<MonIconButton, string>(nameof(Text));

        /// <summary>
        /// Defaults to true; icons default to 24 by 24 and are docked left.
        /// </summary>
        public static readonly StyledProperty<bool> ShowTextProperty =
            AvaloniaProperty.Register<MonIconButton, bool>(nameof(ShowText), true);

        public static readonly StyledProperty<double> IconWidthProperty =
            AvaloniaProperty.Register<MonIconButton, double>(nameof(IconWidth), 24.0);

        public static readonly StyledProperty<double> IconHeightProperty =
            AvaloniaProperty.Register<MonIconButton, double>(nameof(IconHeight), 24.0);

        public static readonly StyledProperty<Dock> IconDockProperty =
            AvaloniaProperty.Register<MonIconButton, Dock>(nameof(IconDock), Dock.Left);

        public static readonly StyledProperty<Drawing> ActionIconProperty =
            AvaloniaProperty.Register<MonIconButton, Drawing>(nameof(ActionIcon));

        public static readonly StyledProperty<bool> IsDropDownProperty =
            AvaloniaProperty.Register<MonIconButton, bool>(nameof(IsDropDown), false);

        /// <summary>
        /// A direct property backed by _isChecked and bound two-way by default, so a bound view
        /// model sees toggles made by clicking.
        /// </summary>
        public static readonly DirectProperty<MonIconButton, bool?> IsCheckedProperty =
          AvaloniaProperty.RegisterDirect<MonIconButton, bool?>(
            nameof(IsChecked),
            o => o.IsChecked, (o, v) => o.IsChecked = v, null, Avalonia.Data.BindingMode.TwoWay);

        public static readonly StyledProperty<bool> IsThreeStateProperty =
            AvaloniaProperty.Register<MonIconButton, bool>(nameof(IsThreeState), false);

        public static readonly StyledProperty<bool> UseToggleModeProperty =
            AvaloniaProperty.Register<MonIconButton, bool>(nameof(UseToggleMode), false);

        public Drawing Icon {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public string Text {
            get { return GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool ShowText {
            get { return GetValue(ShowTextProperty); }
            set { SetValue(ShowTextProperty, value); }
        }

        public double IconWidth {
            get { return GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        public double IconHeight {
            get { return GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }

        public Dock IconDock {
            get { return GetValue(IconDockProperty); }
            set { SetValue(IconDockProperty, value); }
        }

        public Drawing ActionIcon {
            get { return GetValue(ActionIconProperty); }
            set { SetValue(ActionIconProperty, value); }
        }

        public bool IsDropDown {
            get { return GetValue(IsDropDownProperty); }
            set { SetValue(IsDropDownProperty, value); }
        }

        private bool? _isChecked = false;

        public bool? IsChecked {
            get => _isChecked;
            set {
                SetAndRaise(IsCheckedProperty, ref _isChecked, value);
                UpdatePseudoClasses(IsChecked);
            }
        }

        public bool IsThreeState {
            get { return GetValue(IsThreeStateProperty); }
            set { SetValue(IsThreeStateProperty, value); }
        }

        public bool UseToggleMode {
            get { return GetValue(UseToggleModeProperty); }
            set { SetValue(UseToggleModeProperty, value); }
        }

        /// <summary>
        /// Exactly one of the three pseudo-classes is set for any value, with null mapping to
        /// :indeterminate.
        /// </summary>
        private void UpdatePseudoClasses(bool? isChecked) {
            PseudoClasses.Set(":checked", isChecked == true);
            PseudoClasses.Set(":unchecked", isChecked == false);
            PseudoClasses.Set(":indeterminate", isChecked == null);
        }

        /// <summary>
        /// Cycle in two-state mode: false → true → false. With IsThreeState: false → true → null →
        /// false. A null value always goes to false.
        /// </summary>
        private void Toggle() {
            if (!UseToggleMode) return;
            switch (IsChecked) {
                case null:
                    IsChecked = false; break;
                case false:
                    IsChecked = true; break;
                case true:
                    if (IsThreeState) {
                        IsChecked = null;
                    }
                    else {
                        IsChecked = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Toggling before base.OnClick means Click handlers and the command see the new IsChecked
        /// value.
        /// </summary>
        protected override void OnClick() {
            Toggle();
            base.OnClick();
        }
    }
}
