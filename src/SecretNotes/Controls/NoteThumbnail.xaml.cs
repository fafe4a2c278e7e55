/*
 * Provides a note thumbnail control that shows a note's document and offers a delete border. The
 * constructor takes two flags, error and new-note placeholder, and uses them to decide which
 * borders are visible. AssociatedNote is bound to the DataContext, and the rich text box is bound
 * to that note's Document, so the preview follows whichever note the DataContext holds. The delete
 * border swallows the mouse press and acts on release, deleting the note by Id unless the
 * thumbnail was built in error mode.
 */
using SecretNotes.Helper;
using SecretNotes.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SecretNotes.Controls
{
    /// <summary>
    /// Interaction logic for NoteThumbnail.xaml
    /// </summary>
    public sealed partial class NoteThumbnail : UserControl
    {
        public static readonly DependencyProperty ColorChangedProperty =
            DependencyProperty.Register(nameof(ColorChanged), typeof(bool), typeof(NoteThumbnail), new PropertyMetadata(false));

        public static readonly DependencyProperty AssociatedNoteProperty =
            DependencyProperty.Register(nameof(AssociatedNote), typeof(SecretNote), typeof(NoteThumbnail), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to 0.5; RenderScale below defaults to 1.0, so ScaledWidth and ScaledHeight
        /// equal the actual size until RenderScale is changed.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty =
            DependencyProperty.Register(nameof(Scale), typeof(double), typeof(NoteThumbnail), new PropertyMetadata(0.5d));
        public static readonly DependencyProperty RenderScaleProperty =
            DependencyProperty.Register(nameof(RenderScale), typeof(double), typeof(NoteThumbnail), new PropertyMetadata(1.0d));
        public static readonly DependencyProperty RenderXOffsetProperty =
            DependencyProperty.Register(nameof(RenderXOffset), typeof(double), typeof(NoteThumbnail), new PropertyMetadata(0.0d));
        public static readonly DependencyProperty RenderYOffsetProperty =
            DependencyProperty.Register(nameof(RenderYOffset), typeof(double), typeof(NoteThumbnail), new PropertyMetadata(0.0d));

        public bool ColorChanged
        {
            get { return (bool)GetValue(ColorChangedProperty); }
            set { SetValue(ColorChangedProperty, value); }
        }

        public SecretNote AssociatedNote
        {
            get { return (SecretNote)GetValue(AssociatedNoteProperty); }
            set { SetValue(AssociatedNoteProperty, value); }
        }

        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        public double RenderScale
        {
            get { return (double)GetValue(RenderScaleProperty); }
            set { SetValue(RenderScaleProperty, value); }
        }

        public double RenderXOffset
        {
            get { return (double)GetValue(RenderXOffsetProperty); }
            set { SetValue(RenderXOffsetProperty, value); }
        }

        public double RenderYOffset
        {
            get { return (double)GetValue(RenderYOffsetProperty); }
            set { SetValue(RenderYOffsetProperty, value); }
        }



        public double UnscaledWidth => 124;
        /// <summary>
        /// Gets the width before render scaling by dividing ActualWidth by RenderScale; for
        /// example, an ActualWidth of 62 at RenderScale 0.5 gives 124.
        /// </summary>
        public double ScaledWidth
        {
            get
            {
                var scale = this.RenderScale;
                // A RenderScale of zero returns 0 rather than dividing by zero.
                if (scale != 0)
                {
                    return this.ActualWidth / this.RenderScale;
                }
                return 0;
            }
        }



        public double UnscaledHeight => 121;
        /// <summary>
        /// Works the same way as ScaledWidth, using ActualHeight.
        /// </summary>
        public double ScaledHeight
        {
            get
            {
                var scale = this.RenderScale;
                if (scale != 0)
                {
                    return this.ActualHeight / this.RenderScale;
                }
                return 0;
            }
        }

        private bool hasError = false;
        /// <summary>
        /// Only the constructor and the delete handler read this flag, so setting it after
        /// construction does not change which borders are shown.
        /// </summary>
        public bool HasError
        {
            get { return this.hasError; }
            set { this.hasError = value; }
        }

        private bool isNewNotePlaceholder = false;
        public bool IsNewNotePlaceholder
        {
            get { return this.isNewNotePlaceholder; }
            set { this.isNewNotePlaceholder = value; }
        }

        public NoteThumbnail(bool hasError = false, bool isNewNotePlaceholder = false)
        {
            // The backing fields are set first because the constructor reads the parameters
            // directly to pick the visible borders.
            this.hasError = hasError;
            this.isNewNotePlaceholder = isNewNotePlaceholder;

            InitializeComponent();

            // AssociatedNote follows DataContext, which the desk sets to the note.
            this.SetBinding(AssociatedNoteProperty, new System.Windows.Data.Binding());
            // Source is this control, so the path resolves through AssociatedNote and updates
            // whenever the DataContext swaps the note.
            this.textContent.SetBinding(RichTextBoxExtender.BindableDocumentProperty, new System.Windows.Data.Binding("AssociatedNote.Document") { Source = this });

            if (hasError)
            {
                this.borderError.Visibility = Visibility.Visible;
                this.borderNote.ToolTip = Localization.Default.GetString(Locals.DeveloperMessagesList.Ex_211);
            }

            // A placeholder shows only the new-note border and hides both the note body and the
            // delete border.
            if (isNewNotePlaceholder)
            {
                this.borderNewNote.Visibility = Visibility.Visible;
                this.borderNote.Visibility = Visibility.Collapsed;
                this.borderDelete.Visibility = Visibility.Collapsed;
            }
        }

        private void borderDelete_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunnelling press as handled keeps the bubbling MouseLeftButtonDown from
            // reaching ordinary handlers on parent elements, while MouseLeftButtonUp on this
            // border still fires.
            e.Handled = true;
        }

        private void borderDelete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Thumbnails built in error mode never delete. Otherwise the associated note's Id goes
            // to Model.DB.DeleteNoteById.
            if (!this.hasError)
            {
                Model.DB.DeleteNoteById(this.AssociatedNote.Id);
            }
        }
    }
}
