/*
 * Code-behind for the grade dialog: when the window closes, its view model's Cleanup is called.
 */
using System.Windows;
using GalaSoft.MvvmLight;

namespace Diploma
{
    public partial class GradeWindow : Window
    {
        public GradeWindow()
        {
            InitializeComponent();
            Closed += (s, e) => ((ViewModelBase)DataContext).Cleanup();
        }
    }
}
