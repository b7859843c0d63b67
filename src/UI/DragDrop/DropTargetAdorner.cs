using System.Windows;
using System.Windows.Documents;

namespace ZenriNex.PathEditorPro.UI.DragDrop
{
    /// <summary>
    /// Base of the adorners drawn over a drop target while something is dragged over it.
    /// </summary>
    public abstract class DropTargetAdorner : Adorner
    {
        public DropTargetAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // The adorner lies over the drop target, so it must not take the drop itself.
            this.IsHitTestVisible = false;
        }

        public DropInfo DropInfo { get; set; }
    }
}
