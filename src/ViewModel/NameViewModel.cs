/*
 * Backs the name dialog for either a grade name or a course name: it receives the service and one
 * entry over the messenger and copies the entry's Name into an editable property. On OK it writes
 * that name back and creates or updates the entry. After a successful save it tells MainViewModel
 * to reload the matching list, then sends SimpleMessage with itself as token so the window closes.
 */
using System;
using System.Windows;
using Diploma.MessageInfrastructure;
using Diploma.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Diploma.ViewModel
{
    /// <summary>
    /// Edits the Name of one grade name or course name, whichever MainViewModel sent; an entry with
    /// Id 0 is created, any other updated.
    /// </summary>
    public class NameViewModel : ViewModelBase
    {
        private IDataService _dataService;
        /// <summary>
        /// Save checks _gradeName first, so the course-name path runs whenever no grade name was
        /// sent.
        /// </summary>
        private GradeName _gradeName;
        private CourseName _courseName;

        public NameViewModel()
        {
            MessengerInstance.Register<DialogMessageCommunicator>(this, m => _dataService = m.Srp);
            MessengerInstance.Register<GradeNameMessageCommunicator>(this, m => { _gradeName = m.Spl; Name = m.Spl.Name; });
            MessengerInstance.Register<CourseNameMessageCommunicator>(this, m => { _courseName = m.Crs; Name = m.Crs.Name; });
            OkCommand = new RelayCommand(Save);
        }

        string _name;
        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        public RelayCommand OkCommand { get; private set; }

        /// <summary>
        /// The service refuses an empty name: CreateGradeName returns 0, the other calls throw.
        /// </summary>
        private void Save()
        {
            // Starts at 0, so an exception thrown inside the try leaves the refusal value.
            int id = 0;
            try
            {
                if (_gradeName != null)
                {
                    // The name is written into the entry before the service call, so a refused
                    // name stays on the object.
                    _gradeName.Name = Name;
                    id = _gradeName.Id == 0 ? _dataService.CreateGradeName(_gradeName) : _dataService.UpdateGradeName(_gradeName);
                }
                else
                {
                    _courseName.Name = Name;
                    id = _courseName.Id == 0 ? _dataService.CreateCourseName(_courseName) : _dataService.UpdateCourseName(_courseName);
                }
            }
            catch (Exception)
            {
            }

            // Example: an empty name on a new grade name makes CreateGradeName return 0, while on
            // an existing one UpdateGradeName throws; both cases end here with the window left
            // open.
            if (id == 0)
            {
                ShowRefusal();
                return;
            }
            if (_gradeName != null)
                MessengerInstance.Send(new ChangeGradeNameMessageCommunicator { ChangeGradeName = true });
            else
                MessengerInstance.Send(new ChangeCourseNameMessageCommunicator { ChangeCourseName = true });
            // Sent after the reload message, so the main list is fresh before the window closes.
            MessengerInstance.Send(new SimpleMessage(), this);
        }

        private static void ShowRefusal()
        {
            MessageBox.Show("Введите наименование.");
        }
    }
}
