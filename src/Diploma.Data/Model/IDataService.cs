/*
 * Contract for loading and saving diploms and the grade and course name lists. Each of the three
 * has a getter returning an observable collection, plus create, update and delete methods that
 * each return an int.
 */
using System.Collections.ObjectModel;

namespace Diploma.Model
{
    public interface IDataService 
    {
        ObservableCollection<Diplom> GetDiploms();
        int CreateDiplom(Diplom dpl);
        int UpdateDiplom(Diplom dpl);
        int DeleteDiplom(Diplom dpl);

        ObservableCollection<GradeName> GetGradeNames();
        int CreateGradeName(GradeName spl);
        int UpdateGradeName(GradeName spl);
        int DeleteGradeName(GradeName spl);

        ObservableCollection<CourseName> GetCourseNames();
        int CreateCourseName(CourseName spl);
        int UpdateCourseName(CourseName spl);
        int DeleteCourseName(CourseName spl);
    }
}
