/*
 * A brush picker control that builds a name-to-brush map, shows it in a combo box and exposes the
 * choice as the SelectedBrush dependency property. The map holds a brush looked up from resources,
 * an entry with a null brush, and every public static property of the WPF Brushes class whose
 * value is a Brush. Each set of SelectedBrush is coerced first, which can swap a solid brush for
 * an equal-coloured one from the map. The change callback then raises SelectedBrushChanged and
 * sets a flag, which the drop-down close handler reads to decide whether to raise DropDownClosed.
 */
namespace SecretNotes.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using App;

    /// <summary>
    /// Carries the coerced new brush and the previous brush, taken from the dependency property
    /// change.
    /// </summary>
    public sealed class SelectedBrushChangedEventArgs : EventArgs
    {
        private Brush newValue;
        private Brush oldValue;

        public SelectedBrushChangedEventArgs(Brush newValue, Brush oldValue)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }

        public Brush NewValue
        {
            get
            {
                return newValue;
            }

            private set
            {
                newValue = value;
            }
        }

        public Brush OldValue
        {
            get
            {
                return oldValue;
            }

            private set
            {
                oldValue = value;
            }
        }
    }

    public sealed partial class ComboBrushPicker : UserControl
    {
        /// <summary>
        /// The default is Transparent, and every set goes through CoerceSelectedBrush before
        /// OnSelectedBrushChanged runs.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyProperty.Register(StringTable.DecodeString(
                    1981), typeof(Brush),
                typeof(ComboBrushPicker),
                new PropertyMetadata(
                    Brushes.Transparent, new PropertyChangedCallback(OnSelectedBrushChanged),
                    new CoerceValueCallback(CoerceSelectedBrush)));

        /// <summary>
        /// Set by the change callback and cleared by the drop-down close handler, so it records
        /// whether the selection changed since the last close.
        /// </summary>
        private bool selectionChanged;
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so a decoded name that equals a Brushes
        /// property name would make the constructor throw.
        /// </summary>
        private Dictionary<string, Brush> namedBrushes = new Dictionary<string, Brush>();

        public ComboBrushPicker()
        {
            InitializeComponent();
            // FindResource throws if the key is not found, and the cast fails if the resource is
            // not a Brush.
            namedBrushes.Add(StringTable.DecodeString(
                    1900),
                (Brush)FindResource(
                    StringTable.DecodeString(1915)));
            // FindMatchingBrush ignores this null value, because a null fails the SolidColorBrush
            // test.
            namedBrushes.Add(StringTable.DecodeString(
                    1958), null);
            PropertyInfo[] properties =
                typeof(System.Windows.Media.Brushes).GetProperties(BindingFlags.Static | BindingFlags.Public);
            for (var num = 0; num < properties.Length; num++)
            {
                // The "as" test skips any property that does not return a Brush.
                var brush = properties[num].GetValue(null, null) as
                    Brush;
                if (brush != null)
                {
                    namedBrushes.Add(properties[num].Name, brush);
                }
            }
            brushComboBox.ItemsSource = namedBrushes;
            // This is set only after the map is filled, so coercion can match against it; if the
            // result differs from Transparent, the change callback fires.
            SelectedBrush = namedBrushes[StringTable.DecodeString(1900)];
        }

        public event CompletedCallback DropDownClosed;

        private void RaiseDropDownClosed()
        {
            if (DropDownClosed != null)
            {
                DropDownClosed();
            }
        }

        public Brush SelectedBrush
        {
            get
            {
                return (Brush)GetValue(SelectedBrushProperty);
            }

            set
            {
                SetValue(SelectedBrushProperty, value);
            }
        }

        public static void OnSelectedBrushChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var comboBrushPicker = sender as ComboBrushPicker;
            if (comboBrushPicker != null)
            {
                comboBrushPicker.RaiseSelectedBrushChanged((Brush)e.NewValue, (Brush)e.OldValue);
                // The flag is set after handlers run, so a handler that changes the selection
                // still leaves it set.
                comboBrushPicker.selectionChanged = true;
            }
        }

        private void RaiseSelectedBrushChanged(Brush newValue,
            Brush oldValue)
        {
            if (SelectedBrushChanged != null)
            {
                SelectedBrushChanged(this,
                    new SelectedBrushChangedEventArgs(newValue,
                        oldValue));
            }
        }

        public static object CoerceSelectedBrush(DependencyObject sender, object value)
        {
            var comboBrushPicker = sender as ComboBrushPicker;
            if (comboBrushPicker != null)
            {
                return comboBrushPicker.FindMatchingBrush((Brush)value);
            }
            return value;
        }

        /// <summary>
        /// Suppose a new SolidColorBrush of Colors.Red is passed in. The method returns the map's
        /// Red instance, or the first map brush of that colour in enumeration order. Null and
        /// non-solid brushes come back unchanged.
        /// </summary>
        private Brush FindMatchingBrush(Brush brushToMatch)
        {
            var solidColorBrush = brushToMatch as SolidColorBrush;
            if (solidColorBrush == null)
            {
                return brushToMatch;
            }
            foreach (var brush in namedBrushes.Values)
            {
                var namedSolidBrush = brush as SolidColorBrush;
                if (namedSolidBrush != null && namedSolidBrush.Color == solidColorBrush.Color)
                {
                    return namedSolidBrush;
                }
            }
            return solidColorBrush;
        }

        public event EventHandler<SelectedBrushChangedEventArgs> SelectedBrushChanged;

        /// <summary>
        /// The first close after a selection change only resets the flag and does not raise
        /// DropDownClosed. A close with no change in between does raise it.
        /// </summary>
        private void cBBrushes_DropDownClosed(object sender, EventArgs e)
        {
            if (!selectionChanged)
            {
                RaiseDropDownClosed();
                return;
            }
            selectionChanged = false;
        }
    }
}
