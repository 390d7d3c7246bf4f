/*
 * Backs the main window: it loads the diploms, grade names and course names from one data service
 * and offers commands to create, edit and delete each, plus opening the settings window. Editing
 * goes through modal dialogs opened by ShowDialog, which first sends the service and then the
 * object to edit over the default messenger. After a diplom dialog closes, the diplom list is
 * reloaded; name lists are reloaded only when the name dialog reports a save through a change
 * message. Each delete reloads its list right away.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Diploma.MessageInfrastructure;
using Diploma.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Diploma.ViewModel
{
    /// <summary>
    /// Holds the one DataService of the program; every dialog is handed that instance, so what it
    /// edits stays tracked by the same context.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private readonly IDataService _dataService = new DataService();

        public MainViewModel()
        {
            Diploms = _dataService.GetDiploms();
            GradeNames = _dataService.GetGradeNames();
            CourseNames = _dataService.GetCourseNames();

            // Sent by the name dialog after a grade or course name is saved.
            MessengerInstance.Register<ChangeGradeNameMessageCommunicator>(this, m => { if (m.ChangeGradeName) GradeNames = _dataService.GetGradeNames(); });
            // The flag is checked, so a message carrying false leaves the list as it is.
            MessengerInstance.Register<ChangeCourseNameMessageCommunicator>(this, m => { if (m.ChangeCourseName) CourseNames = _dataService.GetCourseNames(); });

            // A new Diplom has Id 0, which DiplomViewModel.Save takes as the sign to create rather
            // than update.
            NewDiplomCommand = new RelayCommand(() => EditDiplom(new Diplom()));
            // Edit and delete do nothing when no row is selected.
            EditDiplomCommand = new RelayCommand(() => { if (SelectedDiplom != null) EditDiplom(SelectedDiplom); });
            DeleteDiplomCommand = new RelayCommand(() =>
            {
                if (SelectedDiplom == null) return;
                _dataService.DeleteDiplom(SelectedDiplom);
                // The whole collection is replaced, so Set raises the change and the view binds to
                // the fresh list.
                Diploms = _dataService.GetDiploms();
            });

            // One NameWindow serves both dictionaries; the communicator type sent tells
            // NameViewModel whether it edits a grade name or a course name.
            NewGradeNameCommand = new RelayCommand(() => ShowDialog(new NameWindow(), _dataService, new GradeNameMessageCommunicator { Spl = new GradeName() }));
            // The selected entry itself is sent, and the name dialog writes the typed name into it
            // before it calls the service.
            EditGradeNameCommand = new RelayCommand(() => { if (SelectedGradeName != null) ShowDialog(new NameWindow(), _dataService, new GradeNameMessageCommunicator { Spl = SelectedGradeName }); });
            DeleteGradeNameCommand = new RelayCommand(() =>
            {
                if (SelectedGradeName == null) return;
                _dataService.DeleteGradeName(SelectedGradeName);
                GradeNames = _dataService.GetGradeNames();
            });

            NewCourseNameCommand = new RelayCommand(() => ShowDialog(new NameWindow(), _dataService, new CourseNameMessageCommunicator { Crs = new CourseName() }));
            EditCourseNameCommand = new RelayCommand(() => { if (SelectedCourseName != null) ShowDialog(new NameWindow(), _dataService, new CourseNameMessageCommunicator { Crs = SelectedCourseName }); });
            DeleteCourseNameCommand = new RelayCommand(() =>
            {
                if (SelectedCourseName == null) return;
                _dataService.DeleteCourseName(SelectedCourseName);
                CourseNames = _dataService.GetCourseNames();
            });

            // Opened directly without the service messages; SettingsViewModel loads its own
            // settings through SettingsModelBuilder.
            SettingsCommand = new RelayCommand(() => new SettingsWindow().ShowDialog());
        }

        ObservableCollection<Diplom> _diploms;
        public ObservableCollection<Diplom> Diploms
        {
            get { return _diploms; }
            set { Set(ref _diploms, value); }
        }

        /// <summary>
        /// Set through the view's binding; it raises no change notification.
        /// </summary>
        public Diplom SelectedDiplom { get; set; }

        ObservableCollection<GradeName> _gradeNames;
        public ObservableCollection<GradeName> GradeNames
        {
            get { return _gradeNames; }
            set { Set(ref _gradeNames, value); }
        }

        public GradeName SelectedGradeName { get; set; }

        ObservableCollection<CourseName> _courseNames;
        public ObservableCollection<CourseName> CourseNames
        {
            get { return _courseNames; }
            set { Set(ref _courseNames, value); }
        }

        public CourseName SelectedCourseName { get; set; }

        public RelayCommand NewDiplomCommand { get; private set; }
        public RelayCommand EditDiplomCommand { get; private set; }
        public RelayCommand DeleteDiplomCommand { get; private set; }
        public RelayCommand NewGradeNameCommand { get; private set; }
        public RelayCommand EditGradeNameCommand { get; private set; }
        public RelayCommand DeleteGradeNameCommand { get; private set; }
        public RelayCommand NewCourseNameCommand { get; private set; }
        public RelayCommand EditCourseNameCommand { get; private set; }
        public RelayCommand DeleteCourseNameCommand { get; private set; }
        public RelayCommand SettingsCommand { get; private set; }

        private void EditDiplom(Diplom dpl)
        {
            ShowDialog(new DiplomWindow(), _dataService, new DiplomMessageCommunicator { Dpl = dpl });
            // Reloaded after every close of the dialog, whether it saved or not.
            Diploms = _dataService.GetDiploms();
        }

        /// <summary>
        /// The window's view model is made with the window, so it is registered before the
        /// service and then its object are sent to it.
        /// </summary>
        internal static void ShowDialog<T>(Window window, IDataService service, T message)
        {
            // Sent first, so the dialog's view model holds the service before the object arrives;
            // DiplomViewModel also loads its name lists on receipt.
            Messenger.Default.Send(new DialogMessageCommunicator { Srp = service });
            // Broadcast on the default messenger: every view model still registered for T receives
            // it, which is why the dialog windows call Cleanup when closed.
            Messenger.Default.Send(message);
            // Blocks until the window closes, so callers can reload as soon as this returns.
            window.ShowDialog();
        }
    }
}
