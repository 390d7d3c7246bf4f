using System.Windows.Media;
using Diploma.MessageInfrastructure;
using Diploma.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Diploma.ViewModel
{
    /// <summary>
    /// Edits the print settings; leaving by Save or Cancel sends SimpleMessage SwitchToMain.
    /// </summary>
    internal class SettingsViewModel : ViewModelBase
    {
        public SettingsViewModel()
        {
            Settings = SettingsModelBuilder.GetNewSettings();
            SaveCommand = new RelayCommand(() => { Settings.Save(); Leave(); });
            CancelCommand = new RelayCommand(() => { Settings.Reload(); Leave(); });
        }

        public ISettingsModel Settings { get; private set; }

        // The families that DocPDF's CreateFontFromTTF has font files for.
        public FontFamily[] Fonts { get; } = { new FontFamily("Arial"), new FontFamily("Times New Roman"), new FontFamily("Courier New") };

        public RelayCommand SaveCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        private void Leave()
        {
            MessengerInstance.Send(new SimpleMessage(SimpleMessage.MessageType.SwitchToMain), this);
        }
    }
}
