/*
 * Code-behind for a rich-text note editor control. It binds its RichTextBox to the document of the
 * note in AssociatedNote. It copies the formatting of the current selection into a brush picker
 * and bold, italic and underline toggles, and it tracks undo and redo availability in Modified and
 * the toolbar buttons. Save and cancel clicks are reported through EditingCommited together with
 * the modified flag. Storyboard methods collapse or restore the top and bottom bars and resize the
 * whole control, so a host can switch it between thumbnail and editor shapes; each method runs an
 * optional callback once its animation completes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using App;

namespace SecretNotes.Controls
{
	/// <summary>
	/// TextEditor.xaml 的交互逻辑
	/// </summary>
	public sealed partial class TextEditor : UserControl
	{
		public event EditingCommitedEventHandler EditingCommited;

		/// <summary>
		/// Cleared while SelectionChanged copies the selection's formatting into the toolbar, so a
		/// brush change raised by that copy is not written back into the document. It is true at
		/// all other times.
		/// </summary>
		private bool contentChanging;

		// AssociatedNote DependencyProperty


		public SecretNote AssociatedNote {
			get { return (SecretNote)GetValue(AssociatedNoteProperty); }
			set { SetValue(AssociatedNoteProperty, value); }
		}

		// using a DependencyProperty as the backing store for AssociatedNote.
		// This enables animation, styling, binding, etc...
		public static readonly DependencyProperty AssociatedNoteProperty =
			DependencyProperty.Register("AssociatedNote", typeof(SecretNote), typeof(TextEditor), new PropertyMetadata(null));



		// Modified DependencyProperty


		public bool Modified {
			get { return (bool)GetValue(ModifiedProperty); }
			set { SetValue(ModifiedProperty, value); }
		}

		// using a DependencyProperty as the backing store for Modified.
		// This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ModifiedProperty =
			DependencyProperty.Register("Modified", typeof(bool), typeof(TextEditor), new PropertyMetadata(false));



		public TextEditor()
		{
			InitializeComponent();

			// Establish the data binding.
			this.noteDocumentBox.SetBinding(RichTextBoxExtender.BindableDocumentProperty, new Binding("AssociatedNote.Document") { Source = this });
			// Opening the next note hands the previous note's document back to the box it came from.
			RichTextBoxExtender.SetRestoreDocumentForOldParent(this.noteDocumentBox, true);
			// Return the focus to the editor when the brush picking is completed.
			this.foregroundBrushPicker.DropDownClosed += delegate
			{
				this.noteDocumentBox.Focus();
			};
			// Set last, after the binding is in place, so brushes the user picks from now on are
			// applied to the selection.
			this.contentChanging = true;
		}



		private void btnForegroundBrush_SelectedBrushChanged(object sender, SelectedBrushChangedEventArgs e)
		{
			if (contentChanging)
			{
				this.noteDocumentBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, e.NewValue);
			}
			// Focus goes back to the text after every pick, whether or not it was applied, so
			// typing can continue.
			this.noteDocumentBox.Focus();
		}

		private void rTBNoteDocument_SelectionChanged(object sender, RoutedEventArgs e)
		{
			TextRange range = new TextRange(this.noteDocumentBox.Selection.Start, this.noteDocumentBox.Selection.End);
			this.contentChanging = false;

			// Show format information of current selection.

			this.foregroundBrushPicker.SelectedBrush = range.GetPropertyValue(TextElement.ForegroundProperty) as Brush;

			// GetPropertyValue returns DependencyProperty.UnsetValue when the selection mixes
			// values. For example, a selection that is half bold yields UnsetValue here, and the
			// toggle shows unchecked.
			object typeface = this.noteDocumentBox.Selection.GetPropertyValue(TextElement.FontWeightProperty);
			this.boldToggle.IsChecked = (typeface != DependencyProperty.UnsetValue) && (typeface != null) ? ((FontWeight)typeface).Equals(FontWeights.Bold) : false;
			typeface = this.noteDocumentBox.Selection.GetPropertyValue(TextElement.FontStyleProperty);
			this.italicToggle.IsChecked = (typeface != DependencyProperty.UnsetValue) && (typeface != null) ? ((FontStyle)typeface).Equals(FontStyles.Italic) : false;
			typeface = this.noteDocumentBox.Selection.GetPropertyValue(Inline.TextDecorationsProperty);
			// The toggle is checked when the decoration collection holds the standard underline
			// decoration. Other decorations, such as strikethrough, leave it unchecked.
			this.underlineToggle.IsChecked = (typeface != DependencyProperty.UnsetValue) && (typeface != null) ? ((TextDecorationCollection)typeface).Contains(TextDecorations.Underline[0]) : false;

			this.contentChanging = true;
		}

		private void rTBNoteDocument_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Modified follows CanUndo rather than any edit flag. If the user types a word and
			// then undoes it, CanUndo becomes false, so Modified returns to false.
			this.Modified = this.noteDocumentBox.CanUndo;
			this.undoButton.IsEnabled = this.noteDocumentBox.CanUndo;

			// The image for each button is chosen from two names, depending on whether that button
			// was just enabled.
			this.undoImage.Source = new BitmapImage(new Uri(
				"/Images/" + (this.undoButton.IsEnabled ? "Del_128x128" : "Commit_128x128") + ".png",
				UriKind.RelativeOrAbsolute));

			this.redoButton.IsEnabled = this.noteDocumentBox.CanRedo;

			this.redoImage.Source = new BitmapImage(new Uri(
				"/Images/" + (this.redoButton.IsEnabled ? "Trash_128x128" : "Cancel_128x128") + ".png",
				UriKind.RelativeOrAbsolute));
		}

		// Methods to support the animation between editor shaped and thumbnail shaped.

		public void MakeLikeEditor(CompletedCallback onDethumbnailed = null)
		{
			var storyboard = new Storyboard();
			// With FillBehavior.Stop the animated value is dropped when the storyboard ends. Each
			// Completed handler therefore sets the final base value itself.
			storyboard.FillBehavior = FillBehavior.Stop;
			Duration duration = new TimeSpan(0, 0, 0, 0, 300); // 0.3 sec.
			// Measuring against an effectively unbounded size gives the natural heights of the
			// toolbar grid and the bottom panel. These heights become the targets for the two
			// border animations.
			Size fullSize = new Size(double.MaxValue, double.MaxValue);
			// Measure the bars to get the heights they need.
			this.expandGrid.Measure(fullSize);
			this.bottomPanel.Measure(fullSize);

			DoubleAnimation height1 = new DoubleAnimation(this.expandGrid.DesiredSize.Height, duration);
			Storyboard.SetTarget(height1, this.topBorder); Storyboard.SetTargetProperty(height1, new PropertyPath("Height"));
			storyboard.Children.Add(height1);

			DoubleAnimation height2 = new DoubleAnimation(this.bottomPanel.DesiredSize.Height, duration);
			Storyboard.SetTarget(height2, this.bottomBorder); Storyboard.SetTargetProperty(height2, new PropertyPath("Height"));
			storyboard.Children.Add(height2);

			storyboard.Completed += delegate // Make the note editable.
			{
				this.noteDocumentBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;

				// NaN returns both borders to automatic sizing, so they keep following their
				// content after the animation.
				this.topBorder.Height = double.NaN;
				this.bottomBorder.Height = double.NaN;

				if (onDethumbnailed != null)
					onDethumbnailed();
			};
			// 启动动画。
			storyboard.Begin(this);
		}

		public void MakeLikeThumbnail(CompletedCallback onThumbnailed = null)
		{
			var storyboard = new Storyboard();
			storyboard.FillBehavior = FillBehavior.Stop;
			Duration duration = new TimeSpan(0, 0, 0, 0, 300); // 0.3 sec.

			this.noteDocumentBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
			// The heights are pinned to the current rendered sizes first. An Auto (NaN) height
			// cannot be interpolated toward 0.
			this.topBorder.Height = this.topBorder.ActualHeight;
			this.bottomBorder.Height = this.bottomBorder.ActualHeight;

			DoubleAnimation height1 = new DoubleAnimation(0.0, duration);
			Storyboard.SetTarget(height1, this.topBorder); Storyboard.SetTargetProperty(height1, new PropertyPath("Height"));
			storyboard.Children.Add(height1);

			DoubleAnimation height2 = new DoubleAnimation(0.0, duration);
			Storyboard.SetTarget(height2, this.bottomBorder); Storyboard.SetTargetProperty(height2, new PropertyPath("Height"));
			storyboard.Children.Add(height2);
			storyboard.Completed += delegate
			{
				// Without these assignments, FillBehavior.Stop would let the borders jump back to
				// their pinned heights.
				this.topBorder.Height = 0.0;
				this.bottomBorder.Height = 0.0;

				if (onThumbnailed != null)
					onThumbnailed();
			};
			// 启动动画。
			storyboard.Begin(this);
		}

		public void ExpandToFit(double width, double height, CompletedCallback onExpanded = null)
		{
			var storyboard = new Storyboard();
			storyboard.FillBehavior = FillBehavior.Stop;
			Duration duration = new TimeSpan(0, 0, 0, 0, 300); // 0.3 sec.

			DoubleAnimation widthAnimation = new DoubleAnimation(width, duration);
			Storyboard.SetTarget(widthAnimation, this); Storyboard.SetTargetProperty(widthAnimation, new PropertyPath("Width"));
			storyboard.Children.Add(widthAnimation);

			DoubleAnimation heightAnimation = new DoubleAnimation(height, duration);
			Storyboard.SetTarget(heightAnimation, this); Storyboard.SetTargetProperty(heightAnimation, new PropertyPath("Height"));
			storyboard.Children.Add(heightAnimation);

			storyboard.Completed += delegate
			{
				// After the grow animation the control returns to auto sizing instead of keeping
				// the target size.
				Width = Height = double.NaN;

				if (onExpanded != null)
					onExpanded();
			};
			// 启动动画。
			storyboard.Begin(this);
		}

		public void ReduceToFit(double width, double height, CompletedCallback onReduced = null)
		{
			var storyboard = new Storyboard();
			storyboard.FillBehavior = FillBehavior.Stop;

			// The current size is pinned before animating, so the shrink starts from what is on
			// screen even when Width or Height is Auto.
			this.Height = this.ActualHeight;
			this.Width = this.ActualWidth;

			Duration duration = new TimeSpan(0, 0, 0, 0, 300); // 0.3 sec.
			DoubleAnimation widthAnimation = new DoubleAnimation(width, duration);
			Storyboard.SetTarget(widthAnimation, this); Storyboard.SetTargetProperty(widthAnimation, new PropertyPath("Width"));
			storyboard.Children.Add(widthAnimation);

			DoubleAnimation heightAnimation = new DoubleAnimation(height, duration);
			Storyboard.SetTarget(heightAnimation, this); Storyboard.SetTargetProperty(heightAnimation, new PropertyPath("Height"));
			storyboard.Children.Add(heightAnimation);

			storyboard.Completed += delegate
			{
				// The target size is kept as the base value; otherwise the control would spring
				// back once the animation stops.
				Width = width;
				Height = height;

				if (onReduced != null)
					onReduced();
			};
			// 启动动画。
			storyboard.Begin(this);
		}

		// Button operations

		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			// The first argument separates save (true) from cancel (false). The second argument
			// reports whether anything is left to undo.
			if (EditingCommited != null)
				EditingCommited(true, this.Modified);
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			if (EditingCommited != null)
				EditingCommited(false, this.Modified);
		}

		#region Methods

		public void UpdateDocumentAndLeaveOldParent(FlowDocument newDoc)
		{
			// The old-parent attached value is read before the new document is assigned and
			// written back afterwards. This way the recorded old parent survives any change that
			// loading the document makes to it.
			RichTextBox oldEditor = RichTextBoxExtender.GetOldDocumentParent(this.noteDocumentBox);
			// 将新文档载入。
			this.AssociatedNote.Document = newDoc;

			RichTextBoxExtender.SetOldDocumentParent(this.noteDocumentBox, oldEditor);
		}

		public void FocusEditor()
		{
			noteDocumentBox.Focus();
		}

		private void ToolBar_Loaded(object sender, RoutedEventArgs e)
		{
			var toolBar = sender as ToolBar;
			// OverflowGrid is looked up by name in the toolbar's template. If the template has no
			// element of that name, the lookup yields null and nothing is hidden.
			var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;

			if (overflowGrid != null)
			{
				overflowGrid.Visibility = Visibility.Collapsed;
			}
		}

		#endregion
	}
}
