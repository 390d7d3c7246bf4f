/*
 * Backs the diplom dialog: it receives a data service and the diplom to edit over the messenger,
 * lists grade and course names for the editor, and saves, checks or prints the diplom. The service
 * message must arrive before any command runs, because Save and EditGrade use _dataService. Adding
 * a grade puts it into the diplom first and then opens the grade dialog on that same object,
 * passing the same service along, so the grade is edited in place. A successful save sends
 * SimpleMessage with this view model as token, and the window closes on it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using Diploma.MessageInfrastructure;
using Diploma.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Diploma.ViewModel
{
    /// <summary>
    /// Edits the diplom sent by MainViewModel through the service sent with it. The selected tab
    /// is the indtab of DocPDF: 0 the title page, 1 and 2 the supplement.
    /// </summary>
    public class DiplomViewModel : ViewModelBase
    {
        /// <summary>
        /// Null until a DialogMessageCommunicator arrives; Save and EditGrade depend on it.
        /// </summary>
        private IDataService _dataService;

        public DiplomViewModel()
        {
            // Any DialogMessageCommunicator sent while this instance is registered replaces the
            // service and reloads both name lists from it.
            MessengerInstance.Register<DialogMessageCommunicator>(this, m =>
            {
                _dataService = m.Srp;
                GradeNames = _dataService.GetGradeNames();
                CourseNames = _dataService.GetCourseNames();
            });
            MessengerInstance.Register<DiplomMessageCommunicator>(this, m => Dpl = m.Dpl);

            SaveCommand = new RelayCommand(Save);
            // A new DocPDF is made from the current in-memory Dpl on each run.
            CheckCommand = new RelayCommand(() => new DocPDF(Dpl).Check(SelectedTab));
            PrintCommand = new RelayCommand(() => new DocPDF(Dpl).Print(SelectedTab));

            AddCourseCommand = new RelayCommand(() => Dpl.Courses.Add(new Course()));
            DeleteCourseCommand = new RelayCommand(() => Dpl.Courses.Remove(SelectedCourse));
            AddGradeCommand = new RelayCommand(() =>
            {
                var grade = new Grade();
                Dpl.Grades.Add(grade);
                // The grade is already in the list before the dialog opens, so closing the dialog
                // keeps it even if nothing was entered.
                EditGrade(grade);
            });
            EditGradeCommand = new RelayCommand(() => { if (SelectedGrade != null) EditGrade(SelectedGrade); });
            DeleteGradeCommand = new RelayCommand(() => Dpl.Grades.Remove(SelectedGrade));
        }

        Diplom _dpl;
        public Diplom Dpl
        {
            get { return _dpl; }
            set { Set(ref _dpl, value); }
        }

        public int SelectedTab { get; set; }
        public Course SelectedCourse { get; set; }
        public Grade SelectedGrade { get; set; }

        ObservableCollection<GradeName> _gradeNames;
        public ObservableCollection<GradeName> GradeNames
        {
            get { return _gradeNames; }
            set { Set(ref _gradeNames, value); }
        }

        ObservableCollection<CourseName> _courseNames;
        public ObservableCollection<CourseName> CourseNames
        {
            get { return _courseNames; }
            set { Set(ref _courseNames, value); }
        }

        public RelayCommand SaveCommand { get; private set; }
        public RelayCommand CheckCommand { get; private set; }
        public RelayCommand PrintCommand { get; private set; }
        public RelayCommand AddCourseCommand { get; private set; }
        public RelayCommand DeleteCourseCommand { get; private set; }
        public RelayCommand AddGradeCommand { get; private set; }
        public RelayCommand EditGradeCommand { get; private set; }
        public RelayCommand DeleteGradeCommand { get; private set; }

        /// <summary>
        /// A new diplom has Id 0. CreateDiplom throws and UpdateDiplom returns 0 when a required
        /// field is empty; the window then stays open.
        /// </summary>
        private void Save()
        {
            int id;
            try
            {
                // After a successful create Dpl.Id is set (the view-model test checks this), so a
                // second Save in the same dialog updates instead of creating again.
                id = Dpl.Id == 0 ? _dataService.CreateDiplom(Dpl) : _dataService.UpdateDiplom(Dpl);
            }
            catch (Exception)
            {
                // A thrown exception is treated like the 0 that UpdateDiplom returns, so both
                // kinds of refusal take the same path below.
                id = 0;
            }

            // Example: a new diplom with D1 empty makes CreateDiplom throw, id becomes 0, the
            // refusal box shows and no SimpleMessage is sent, so the window stays open with the
            // edits intact.
            if (id == 0)
                ShowRefusal();
            else
                MessengerInstance.Send(new SimpleMessage(), this);
        }

        private static void ShowRefusal()
        {
            MessageBox.Show("Диплом не сохранён: заполните D1 и D2 и проверьте длину полей.");
        }

        private void EditGrade(Grade grade)
        {
            // ShowDialog returns only after the grade window closes, so the refresh below sees the
            // edited values.
            MainViewModel.ShowDialog(new GradeWindow(), _dataService, new GradeMessageCommunicator { Grd = grade });
            // Grade raises no change notification, so the rows are built again.
            CollectionViewSource.GetDefaultView(Dpl.Grades).Refresh();
        }
    }
}
