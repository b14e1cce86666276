// Stand-in for the AvaloniaProgressRing package: the busy indicator control.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;

namespace AvaloniaProgressRing
{
    /// <summary>
    /// A spinning ring shown while work is in progress; its look lives in Styles/ProgressRing.xaml.
    /// The ring is drawn and turns only while <see cref="IsActive"/> is true.
    /// </summary>
    public class ProgressRing : TemplatedControl
    {
        /// <summary>Defines the <see cref="IsActive"/> property.</summary>
        public static readonly StyledProperty<bool> IsActiveProperty =
            AvaloniaProperty.Register<ProgressRing, bool>(nameof(IsActive), true);

        static ProgressRing()
        {
            IsActiveProperty.Changed.AddClassHandler<ProgressRing>((x, _) => x.UpdatePseudoClasses());
        }

        public ProgressRing()
        {
            UpdatePseudoClasses();
        }

        /// <summary>Whether the ring is shown and spinning (pseudo-class :active).</summary>
        public bool IsActive
        {
            get => GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        private void UpdatePseudoClasses()
        {
            PseudoClasses.Set(":active", IsActive);
        }
    }
}
