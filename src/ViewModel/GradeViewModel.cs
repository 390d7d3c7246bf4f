using System.Collections.ObjectModel;
using Diploma.MessageInfrastructure;
using Diploma.Model;
using GalaSoft.MvvmLight;

namespace Diploma.ViewModel
{
    /// <summary>
    /// Edits the grade sent by DiplomViewModel in place; the names come from the service sent with
    /// it.
    /// </summary>
    public class GradeViewModel : ViewModelBase
    {
        public GradeViewModel()
        {
            MessengerInstance.Register<DialogMessageCommunicator>(this, m => GradeNames = m.Srp.GetGradeNames());
            MessengerInstance.Register<GradeMessageCommunicator>(this, m => Grd = m.Grd);
        }

        Grade _grd;
        public Grade Grd
        {
            get { return _grd; }
            set { Set(ref _grd, value); }
        }

        ObservableCollection<GradeName> _gradeNames;
        public ObservableCollection<GradeName> GradeNames
        {
            get { return _gradeNames; }
            set { Set(ref _gradeNames, value); }
        }
    }
}
