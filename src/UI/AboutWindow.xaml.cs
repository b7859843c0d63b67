/*
 * Code-behind for the About window; the second constructor makes the given window its owner before
 * loading the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenriNex.PathEditorPro.UI
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            this.InitializeComponent();
        }

        public AboutWindow(Window parent)
        {
            this.Owner = parent;
            this.InitializeComponent();
        }
    }
}
