/*
 * Shows a list of notes as thumbnails and animates each one between its slot in the list and the
 * centre of a container. When Notes is given a non-empty collection, a background thread loads
 * each note's file and builds its thumbnail one note at a time, sending the UI work back through
 * the Dispatcher. When a note leaves the selection, its thumbnail grows to the centre and
 * NoteSelected is raised. When a note is selected, its thumbnail starts centred at full size and
 * shrinks back into its slot. Leaving the placeholder thumbnail creates a new note, and deletion
 * requests pass through a confirmation box before the note is faded out and its file deleted.
 */
using App;
using Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace SecretNotes.Controls
{
    // Interaction logic for NotesDesk.xaml
    public sealed partial class NotesDesk : UserControl
    {
        /// <summary>
        /// Raised only by setNoteSelected, after the grow-to-centre animation of a deselected note
        /// has finished, so handlers get the final centred geometry.
        /// </summary>
        public event NoteSelectedEventHandler NoteSelected;
        #region Notes
        /// <summary>
        /// Only a non-empty new collection triggers rendering; the old collection is ignored, and
        /// notes added to the collection later are not rendered by this callback.
        /// </summary>
        public static readonly DependencyProperty NotesProperty = DependencyProperty.Register("Notes",
            typeof(ObservableCollection<SecretNote>), typeof(NotesDesk), new PropertyMetadata(null, OnNotesChanged));
        public ObservableCollection<SecretNote> Notes
        {
            get => (ObservableCollection<SecretNote>)GetValue(NotesProperty);
            set => SetValue(NotesProperty, value);
        }
        public static void OnNotesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is NotesDesk n)
            {
                n.OnNotesChanged(e.NewValue as ObservableCollection<SecretNote>, e.OldValue as ObservableCollection<SecretNote>);
            }
        }
        void OnNotesChanged(ObservableCollection<SecretNote> newCollection, ObservableCollection<SecretNote> oldCollection)
        {
            if (newCollection != null && newCollection.Count > 0)
            {
                renderThumbnails(newCollection);
            }
        }
        #endregion
        #region ParentContainer
        /// <summary>
        /// Element whose size and coordinate space are used to centre a thumbnail; when it is null,
        /// the control itself is used.
        /// </summary>
        public static readonly DependencyProperty ParentContainerProperty = DependencyProperty.Register("ParentContainer",
            typeof(FrameworkElement), typeof(NotesDesk), new PropertyMetadata(null));
        public FrameworkElement ParentContainer
        {
            get => (FrameworkElement)GetValue(ParentContainerProperty);
            set => SetValue(ParentContainerProperty, value);
        }
        #endregion
        /// <summary>
        /// Assigning this changes the list's selection, which runs lvNotesDesk_SelectionChanged
        /// again, so setting it inside that handler re-enters it.
        /// </summary>
        public SecretNote SelectedNote { get => notesList.SelectedItem as SecretNote; set => notesList.SelectedItem = value; }
        public NotesDesk()
        {
            this.InitializeComponent();
            Navigation.ToSecretText(onDeleteRequested);
        }
        void onDeleteRequested(SecretNote note)
        {
            // Takes the whole plain text of the note's flow document, across all blocks.
            var s = new TextRange(note.Document.ContentStart, note.Document.ContentEnd).Text;
            // A blank or whitespace-only note is removed without asking.
            if (string.IsNullOrWhiteSpace(s))
            {
                RemoveNote(note, null);
                return;
            }
            // The question shows only the first line, cut to 17 characters. For example, "Shopping
            // list for the weekend" becomes "Shopping list for...", while "Milk" is shown as it
            // is.
            s = s.Substring(0, s.IndexOf(Environment.NewLine));
            var more = s.Length > 17;
            s = s.Substring(0, more ? 17 : s.Length) + (more ? "..." : "");
            var info = string.Format("Delete the note \"{0}\"?", s);
            if (MessageBox.Show(info, "Question", MessageBoxButton.YesNo,
            MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // Only a Yes answer removes the note; the fade and slide run, and the file is
                // deleted afterwards in RemoveNote.
                RemoveNote(note, null);
            }
        }
        void renderThumbnails(ObservableCollection<SecretNote> notes)
        {
            // A copy taken on the UI thread, so notes inserted or removed while the worker runs
            // do not shift the indices it reads.
            var pending = new List<SecretNote>(notes);
            // Every call starts its own worker, so assigning Notes twice runs two independent
            // loops.
            var t = new System.Threading.Thread(() =>
            {
                // The loop calls Wait before each note and then sets isRendering. Each UI callback
                // clears the flag: an empty note clears it at once, a loaded or failed note clears
                // it when its slide-zoom ends, before the fade-in. The gate keeps thumbnails
                // appearing one after another, not all at once.
                var renderState = new BusyGate();
                for (int i = 0; i < pending.Count; i++)
                {
                    renderState.Wait();
                    renderState.isRendering = true;
                    var PendingNote = pending[i];
                    if (PendingNote.IsEmpty)
                    {
                        // An empty note gets its thumbnail with no animation and no change to
                        // Opacity, and frees the gate in the same UI callback.
                        Dispatcher.BeginInvoke(DispatcherPriority.Render, (System.Action)(() =>
                        {
                            var thumb = new NoteThumbnail(false, true);
                            thumb.DataContext = PendingNote;
                            PendingNote.Thumbnail = thumb;
                            renderState.isRendering = false;
                        }));
                    }
                    else
                    {
                        // The file is loaded on this worker thread. Only the note and thumbnail
                        // assignments are marshalled to the UI thread. A null result gets the
                        // error thumbnail, new NoteThumbnail(true, false), instead.
                        var documentView = NoteStorage.Load(PendingNote.FileName, Dispatcher);
                        if (documentView != null)
                        {
                            Dispatcher.BeginInvoke(DispatcherPriority.Render, (System.Action)(() =>
                            {
                                PendingNote.Document = documentView;
                                var thumb = new NoteThumbnail(false, false);
                                thumb.DataContext = PendingNote;
                                // Opacity 0 hides the thumbnail until the fade-in that follows the
                                // slide-zoom; the fade-in uses FillBehavior.Stop, so the end value
                                // it shows is the one it reached while running.
                                thumb.Opacity = 0;
                                PendingNote.Thumbnail = thumb;
                                thumb.MakeStoryboard(thumb, true, HandoffBehavior.SnapshotAndReplace, null).SlideZoom(100, 0.5, FillBehavior.Stop).AddComplete((s, a) =>
                                {
                                    renderState.isRendering = false;
                                    thumb.MakeStoryboard(thumb, true, HandoffBehavior.SnapshotAndReplace, null).FadeIn(100, FillBehavior.Stop).AddComplete(null);
                                });
                            }));
                        }
                        else
                        {
                            Dispatcher.BeginInvoke(DispatcherPriority.Render, (System.Action)(() =>
                            {
                                var thumb = new NoteThumbnail(true, false);
                                thumb.DataContext = PendingNote;
                                thumb.Opacity = 0;
                                PendingNote.Thumbnail = thumb;
                                thumb.MakeStoryboard(thumb, true, HandoffBehavior.SnapshotAndReplace, null).SlideZoom(100, 0.5, FillBehavior.Stop).AddComplete((s, a) =>
                                {
                                    renderState.isRendering = false;
                                    thumb.MakeStoryboard(thumb, true, HandoffBehavior.SnapshotAndReplace, null).FadeIn(100, FillBehavior.Stop).AddComplete(null);
                                });
                            }));
                        }
                    }
                }
            });
            // A background thread does not keep the process alive if the application exits during
            // rendering.
            t.IsBackground = true;
            t.Start();
        }
        private void lvNotesDesk_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SecretNote Note;
            var scope = ParentContainer ?? this;
            var added = e.AddedItems;
            if (added != null && added.Count > 0)
            {
                Note = added[0] as SecretNote;
                if (Note != null)
                {
                    var Thumbnail = Note.Thumbnail;
                    var ListItem = notesList.ItemContainerGenerator.ContainerFromItem(Note) as ListViewItem;
                    if (Thumbnail != null && ListItem != null)
                    {
                        // Selecting the placeholder leaves IsTabStop and the thumbnail untouched;
                        // the work for it happens when it is deselected.
                        if (Thumbnail.IsNewNotePlaceholder) return;
                        // IsTabStop is set before the HasError check, so a failed thumbnail
                        // becomes a tab stop but is not animated.
                        IsTabStop = true;
                        if (Thumbnail.HasError) return;
                        // For example, a RenderScale of 0.25 gives a scale of 4, the full page size.
                        var scale = 1.0 / Thumbnail.RenderScale;
                        var thumbnailOrigin = Thumbnail.TranslatePoint(new Point(0, 0), scope);
                        var thumbnailSize = new Size(Thumbnail.ScaledWidth, Thumbnail.ScaledHeight);
                        // For example, a 800 by 600 scope and a 400 by 300 scaled thumbnail give a
                        // centre of (200, 150). A thumbnail origin of (50, 40) then gives an
                        // offset of (150, 110), applied as 140 and 111.
                        var containerCenter = new Point((scope.ActualWidth - thumbnailSize.Width) / 2.0, (scope.ActualHeight - thumbnailSize.Height) / 2.0);
                        var offset = containerCenter - thumbnailOrigin;
                        Thumbnail.Scale = scale;
                        Thumbnail.RenderXOffset = offset.X - 10;
                        Thumbnail.RenderYOffset = offset.Y + 1;
                        Thumbnail.Visibility = Visibility.Visible;
                        var itemIndex = Panel.GetZIndex(ListItem);
                        // Notes.Count + 1 is above the z-index of every other item, so the growing
                        // thumbnail draws over its neighbours; Completed puts the old value back.
                        Panel.SetZIndex(ListItem, Notes.Count + 1);
                        var duration = new Duration(TimeSpan.FromMilliseconds(300));
                        var sb = new Storyboard();
                        // With FillBehavior.Stop, the animated values are dropped when the
                        // storyboard ends, so Completed writes the final scale and offsets as base
                        // values.
                        sb.FillBehavior = FillBehavior.Stop;
                        var scaleAnimation = new DoubleAnimation(1, duration);
                        sb.Children.Add(scaleAnimation);
                        Storyboard.SetTargetProperty(scaleAnimation, new PropertyPath("Scale"));
                        var leftAnimation = new DoubleAnimation(0, duration);
                        sb.Children.Add(leftAnimation);
                        Storyboard.SetTargetProperty(leftAnimation, new PropertyPath("RenderXOffset"));
                        var topAnimation = new DoubleAnimation(0, duration);
                        sb.Children.Add(topAnimation);
                        Storyboard.SetTargetProperty(topAnimation, new PropertyPath("RenderYOffset"));
                        sb.Completed += (s, a) =>
                        {
                            Panel.SetZIndex(ListItem, itemIndex);
                            Thumbnail.Scale = 1;
                            Thumbnail.RenderXOffset = 0;
                            Thumbnail.RenderYOffset = 0;
                        };
                        // No target is set on the animations, so Scale, RenderXOffset and
                        // RenderYOffset are resolved on Thumbnail itself.
                        sb.Begin(Thumbnail);
                    }
                }
            }
            var removed = e.RemovedItems;
            if (removed != null && removed.Count > 0)
            {
                Note = removed[0] as SecretNote;
                if (Note != null)
                {
                    var Thumbnail = Note.Thumbnail;
                    var ListItem = notesList.ItemContainerGenerator.ContainerFromItem(Note) as ListViewItem;
                    if (Thumbnail != null && ListItem != null)
                    {
                        // Runs for every deselection with a thumbnail and a container, before the
                        // error and placeholder checks.
                        IsTabStop = false;
                        if (Thumbnail.HasError)
                        {
                            // A failed thumbnail cannot be opened, so the selection is cleared and
                            // no animation or event follows.
                            SelectedNote = null;
                            return;
                        }
                        if (Thumbnail.IsNewNotePlaceholder)
                        {
                            var notes = Notes;
                            var index = notes.IndexOf(Note);
                            if (index >= 0)
                            {
                                // The dialog is skipped when Settings.SkipConfirmation is set; any
                                // answer other than true clears the selection and creates nothing.
                                if (!Settings.SkipConfirmation)
                                {
                                    var window = Window.GetWindow(this);
                                    var dialog = new ConfirmationDialog(window.Icon, "Create a new note?");
                                    dialog.Owner = window;
                                    if (dialog.ShowDialog() != true)
                                    {
                                        SelectedNote = null;
                                        return;
                                    }
                                }
                                // While any note has a failed thumbnail, that note is selected
                                // instead of creating a new one. Clearing first makes the
                                // assignment of n a fresh selection change.
                                foreach (var n in notes)
                                {
                                    if (n.Thumbnail.HasError)
                                    {
                                        SelectedNote = null;
                                        SelectedNote = n;
                                        return;
                                    }
                                }
                                var InsertedNote = new SecretNote();
                                SelectedNote = null;
                                // The new note goes right after the placeholder. It is selected
                                // only when the insert animation ends, and SelectedNote is cleared
                                // first so that this selection is a change.
                                InsertNote(index + 1, InsertedNote, () =>
                                {
                                    SelectedNote = null;
                                    SelectedNote = InsertedNote;
                                });
                                return;
                            }
                        }
                        // Mirror of the selection path: the thumbnail animates from its slot to
                        // the centred full size, using the same offset arithmetic and the same -10
                        // and +1 adjustments.
                        var scale = 1.0 / Thumbnail.RenderScale;
                        var thumbnailOrigin = Thumbnail.TranslatePoint(new Point(0, 0), scope);
                        var ItemSize = new Size(Thumbnail.ScaledWidth, Thumbnail.ScaledHeight);
                        var ItemPosition = new Point((scope.ActualWidth - ItemSize.Width) / 2.0, (scope.ActualHeight - ItemSize.Height) / 2.0);
                        var offset = ItemPosition - thumbnailOrigin;
                        var itemIndex = Panel.GetZIndex(ListItem);
                        Panel.SetZIndex(ListItem, Notes.Count + 1);
                        var duration = new Duration(TimeSpan.FromMilliseconds(300));
                        var sb = new Storyboard();
                        sb.FillBehavior = FillBehavior.Stop;
                        var scaleAnimation = new DoubleAnimation(scale, duration);
                        sb.Children.Add(scaleAnimation);
                        Storyboard.SetTargetProperty(scaleAnimation, new PropertyPath("Scale"));
                        var leftAnimation = new DoubleAnimation(offset.X - 10, duration);
                        sb.Children.Add(leftAnimation);
                        Storyboard.SetTargetProperty(leftAnimation, new PropertyPath("RenderXOffset"));
                        var topAnimation = new DoubleAnimation(offset.Y + 1, duration);
                        sb.Children.Add(topAnimation);
                        Storyboard.SetTargetProperty(topAnimation, new PropertyPath("RenderYOffset"));
                        sb.Completed += (s, a) =>
                        {
                            Panel.SetZIndex(ListItem, itemIndex);
                            // Hidden, not collapsed, so the list item keeps its space while the
                            // note is shown elsewhere at ItemPosition and ItemSize.
                            Thumbnail.Visibility = Visibility.Hidden;
                            setNoteSelected(Note, ItemPosition, ItemSize);
                        };
                        sb.Begin(Thumbnail);
                    }
                }
            }
        }
        void setNoteSelected(SecretNote Note, Point ItemPosition, Size ItemSize)
        {
            if (NoteSelected != null)
            {
                // The rectangle is moved down 10 and made 24 shorter. For example, (200, 150) with
                // 400 by 300 becomes (200, 160) with 400 by 276.
                NoteSelected(Note, new Point(ItemPosition.X, ItemPosition.Y + 10), new Size(ItemSize.Width, ItemSize.Height - 24));
            }
        }
        /// <summary>
        /// Reads note.Thumbnail before inserting, so the note must already have a thumbnail. Width
        /// and Opacity are set to 0 before the insert, so the item appears collapsed and invisible;
        /// it then slides open and fades in.
        /// </summary>
        public void InsertNote(int index, SecretNote note, CompletedCallback onInserted = null)
        {
            var thumb = note.Thumbnail;
            thumb.Width = 0;
            thumb.Opacity = 0;
            Notes.Insert(index, note);
            thumb.MakeStoryboard(thumb, true, HandoffBehavior.SnapshotAndReplace, null).Slide(300, thumb.ActualWidth + 20, -1, FillBehavior.Stop).AddComplete((s, a) =>
            {
                thumb.MakeStoryboard(thumb, true, HandoffBehavior.SnapshotAndReplace, null).FadeIn(300, FillBehavior.Stop).AddComplete((s2, a2) =>
                {
                    // NaN puts the width back to automatic sizing once both animations are done,
                    // and only then is onInserted called.
                    thumb.Width = double.NaN;
                    if (onInserted != null)
                        onInserted();
                });
            });
        }
        public void RemoveNote(SecretNote note, CompletedCallback onRemoved = null)
        {
            var t = note.Thumbnail;
            // HoldEnd keeps the thumbnail faded and slid until the note is removed in the
            // completion callback, so it does not flash back first.
            t.MakeStoryboard(t, true, HandoffBehavior.SnapshotAndReplace, null).FadeOut(300, FillBehavior.HoldEnd).Slide(300, 0, -1, FillBehavior.HoldEnd).Begin((s, a) =>
            {
                Notes.Remove(note);
                // Notes flagged IsNew are only taken out of the collection; the others also have
                // their file deleted through NoteStorage.
                if (!note.IsNew)
                    NoteStorage.Delete(note.FileName);
                t.Width = double.NaN;
                if (onRemoved != null)
                    onRemoved();
            });
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // When focus is on a descendant rather than on this control, the tunnelling key event
            // is marked handled, so later handlers that do not ask for handled events, including
            // the focused element's, skip it.
            e.Handled = !IsFocused;
        }
    }
}
