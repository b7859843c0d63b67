using System.Windows;

namespace ZenriNex.PathEditorPro.UI.DragDrop
{
    /// <summary>
    /// The target of a drop.
    /// </summary>
    public class DropInfo
    {
        /// <summary>
        /// The item under the pointer, or null when the drop is not over an item.
        /// </summary>
        public UIElement VisualTargetItem { get; set; }
    }
}
