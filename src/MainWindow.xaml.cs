/*
 * Code-behind for the main window; it only loads its XAML content.
 */
using System.Windows;

namespace Diploma
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
