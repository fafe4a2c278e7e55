/*
 * Lets a FlowDocument be bound to a RichTextBox through attached properties. When the bound
 * document changes, the callback takes the new document from the RichTextBox that currently holds
 * it by giving that box an empty document, then shows it in the target box. The callback remembers
 * that former holder, so that on the next change it can optionally get its own document back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SecretNotes.Controls
{
    public sealed class RichTextBoxExtender : DependencyObject
    {
        public static readonly DependencyProperty OldDocumentParentProperty =
            DependencyProperty.RegisterAttached("OldDocumentParent", typeof(RichTextBox), typeof(RichTextBox), new PropertyMetadata(null));

        /// <summary>
        /// Opt-in flag, false by default; while false, a box whose document was taken keeps the
        /// empty replacement.
        /// </summary>
        public static readonly DependencyProperty RestoreDocumentForOldParentProperty =
            DependencyProperty.RegisterAttached("RestoreDocumentForOldParent", typeof(bool), typeof(RichTextBox), new PropertyMetadata(false));

        public static readonly DependencyProperty BindableDocumentProperty =
            DependencyProperty.RegisterAttached("BindableDocument", typeof(FlowDocument), typeof(RichTextBox), new PropertyMetadata(null, OnBindableDocumentChanged));

        public static RichTextBox GetOldDocumentParent(DependencyObject obj)
        {
            return (RichTextBox)obj.GetValue(OldDocumentParentProperty);
        }

        public static void SetOldDocumentParent(DependencyObject obj, RichTextBox value)
        {
            obj.SetValue(OldDocumentParentProperty, value);
        }

        public static bool GetRestoreDocumentForOldParent(DependencyObject obj)
        {
            return (bool)obj.GetValue(RestoreDocumentForOldParentProperty);
        }

        public static void SetRestoreDocumentForOldParent(DependencyObject obj, bool value)
        {
            obj.SetValue(RestoreDocumentForOldParentProperty, value);
        }

        public static FlowDocument GetBindableDocument(DependencyObject obj)
        {
            return (FlowDocument)obj.GetValue(BindableDocumentProperty);
        }

        public static void SetBindableDocument(DependencyObject obj, FlowDocument value)
        {
            obj.SetValue(BindableDocumentProperty, value);
        }

        private static void OnBindableDocumentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            RichTextBox box = sender as RichTextBox;
            if (box == null)
                return;

            FlowDocument currentDocument = (FlowDocument)e.NewValue;
            FlowDocument previousDocument = (FlowDocument)e.OldValue;

            // This holder was stored by the previous change, so it is the box that held the
            // previous document before this box took it.
            RichTextBox previousParent = GetOldDocumentParent(box);
            RichTextBox currentParent = currentDocument?.Parent as RichTextBox;
            SetOldDocumentParent(box, currentParent);

            // Clearing the holder first frees the document so that it belongs only to the target
            // box.
            if (currentParent != null)
                currentParent.Document = new FlowDocument();

            // A null document leaves the box an empty one, since a box cannot hold null.
            box.Document = currentDocument ?? new FlowDocument();
            // This runs after the target box has switched to the new document, so the previous
            // document is no longer attached to the box and can be handed back to its former
            // holder.
            if (GetRestoreDocumentForOldParent(box) && previousParent != null)
            {
                previousParent.Document = previousDocument;
            }
        }
    }
}
