using System.Windows;
using Diploma.MessageInfrastructure;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

namespace Diploma
{
    /// <summary>
    /// Closes on the SimpleMessage that its own view model sends with itself as the token.
    /// </summary>
    public partial class DiplomWindow : Window
    {
        public DiplomWindow()
        {
            InitializeComponent();
            Messenger.Default.Register<SimpleMessage>(this, DataContext, m => Close());
            Closed += (s, e) => ((ViewModelBase)DataContext).Cleanup();
        }
    }
}
