/*
 * Draws drop-target feedback during drag and drop. When the current drop info has a visual target
 * item, a gray rounded rectangle two pixels wide is drawn around that item; otherwise nothing is
 * drawn.
 */
using System.Windows;
using System.Windows.Media;

namespace ZenriNex.PathEditorPro.UI.DragDrop
{
    public class DropTargetHighlightAdorner : DropTargetAdorner
    {
        public DropTargetHighlightAdorner(UIElement adornedElement) : base(adornedElement) { }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (this.DropInfo.VisualTargetItem != null)
            {
                // The item's origin is translated into the adorned element's coordinates so the
                // outline lines up, and its size comes from the bounds of the item's visual
                // descendants.
                var targetBounds = new Rect(
                    this.DropInfo.VisualTargetItem.TranslatePoint(new Point(), this.AdornedElement),
                    VisualTreeHelper.GetDescendantBounds(this.DropInfo.VisualTargetItem).Size);

                drawingContext.DrawRoundedRectangle(
                    null,
                    new Pen(Brushes.Gray, 2),
                    targetBounds, 2, 2);
            }
        }
    }
}
