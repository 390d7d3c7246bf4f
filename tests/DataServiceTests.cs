/*
 * Integration tests that run DataService against the SQLite database named by the DiplomDBContext
 * connection string. They cover the diplom's create, read, update and delete, the refusal of empty
 * required fields, and the grade-name and course-name dictionaries. Reads mostly go through a
 * fresh DataService, so the results come from another instance than the one that saved. CountRows
 * queries the child tables directly to confirm that deleting a diplom also removes its grades and
 * courses.
 */
using System;
using System.Configuration;
using System.Data.SQLite;
using System.Linq;
using Diploma.Model;
using Xunit;

namespace Diploma.Tests
{
    public class DataServiceTests
    {
        /// <summary>
        /// Builds a diplom with the required fields D1 and D2 filled, two grades in a known order
        /// and one course.
        /// </summary>
        static Diplom NewDiplom()
        {
            var dpl = new Diplom { D1 = "Иванов Иван Иванович", D2 = "123456", D3 = new DateTime(2026, 6, 30), D6 = new DateTime(2026, 7, 1), F8 = new DateTime(2022, 9, 1) };
            dpl.Grades.Add(new Grade { NameId = 1, NbHours = "72", MarkId = 6 });
            dpl.Grades.Add(new Grade { NameId = 2, NbHours = "36", MarkId = 3 });
            dpl.Courses.Add(new Course { NameId = 1, MarkId = 5 });
            return dpl;
        }

        static long CountRows(string table, int diplomId)
        {
            using (var connection = new SQLiteConnection(ConfigurationManager.ConnectionStrings["DiplomDBContext"].ConnectionString))
            {
                connection.Open();
                // Only the diplom id goes in as a parameter; the table name comes from the test
                // code itself.
                var command = new SQLiteCommand("SELECT COUNT(*) FROM " + table + " WHERE Diplom_Id = @id", connection);
                command.Parameters.AddWithValue("@id", diplomId);
                // SQLite returns COUNT(*) as a 64-bit integer, hence the cast to long.
                return (long)command.ExecuteScalar();
            }
        }

        [Fact]
        public void DiplomRegisterKeepsChangesAndDeletesWithGradesAndCourses()
        {
            // Created through a throwaway instance, so the reads below go through another service.
            int id = new DataService().CreateDiplom(NewDiplom());
            Assert.True(id > 0);

            var service = new DataService();
            var dpl = service.GetDiploms().Single(d => d.Id == id);
            Assert.Equal("123456", dpl.D2);
            // Grades come back in insertion order, 72 then 36.
            Assert.Equal(new[] { "72", "36" }, dpl.Grades.Select(g => g.NbHours));
            Assert.Equal(5, dpl.Courses.Single().MarkId);

            dpl.D2 = "654321";
            dpl.Grades.Remove(dpl.Grades.First());
            // Removing the first grade and updating must return the same id and leave only the
            // grade with 36 hours.
            Assert.Equal(id, service.UpdateDiplom(dpl));
            dpl = new DataService().GetDiploms().Single(d => d.Id == id);
            Assert.Equal("654321", dpl.D2);
            Assert.Equal("36", dpl.Grades.Single().NbHours);

            service = new DataService();
            service.DeleteDiplom(service.GetDiploms().Single(d => d.Id == id));
            Assert.DoesNotContain(new DataService().GetDiploms(), d => d.Id == id);
            // The child tables are queried directly, because the deleted diplom can no longer be
            // loaded to show its grades.
            Assert.Equal(0, CountRows("Grades", id));
            Assert.Equal(0, CountRows("Courses", id));
        }

        [Fact]
        public void DiplomWithEmptyRequiredFieldIsRefusedAndLaterSavesGoOn()
        {
            var service = new DataService();
            var dpl = NewDiplom();
            dpl.D1 = null;
            // A null D1 makes CreateDiplom throw; the next create on the same service still
            // succeeds, so the failed attempt does not block later saves.
            Assert.ThrowsAny<Exception>(() => service.CreateDiplom(dpl));
            Assert.True(service.CreateDiplom(NewDiplom()) > 0);
            dpl.D1 = "Петров Пётр Петрович";
            // The same object that was refused now saves with its two grades, so the Grades count
            // for the new id is 2.
            Assert.Equal(2, CountRows("Grades", service.CreateDiplom(dpl)));
            dpl.D1 = null;
            // UpdateDiplom refuses by returning 0 instead of throwing.
            Assert.Equal(0, service.UpdateDiplom(dpl));
        }

        [Fact]
        public void GradeNamesAreCreatedRenamedAndDeleted()
        {
            var service = new DataService();
            var name = new GradeName { Name = "Математика" };
            int id = service.CreateGradeName(name);
            Assert.True(id > 0);
            name.Name = "Физика";
            service.UpdateGradeName(name);
            Assert.Equal("Физика", new DataService().GetGradeNames().Single(n => n.Id == id).Name);
            service.DeleteGradeName(name);
            Assert.DoesNotContain(new DataService().GetGradeNames(), n => n.Id == id);
        }

        [Fact]
        public void CourseNamesAreCreatedRenamedAndDeleted()
        {
            var service = new DataService();
            var name = new CourseName { Name = "Курсовая работа" };
            int id = service.CreateCourseName(name);
            Assert.True(id > 0);
            name.Name = "Практика";
            service.UpdateCourseName(name);
            Assert.Equal("Практика", new DataService().GetCourseNames().Single(n => n.Id == id).Name);
            service.DeleteCourseName(name);
            Assert.DoesNotContain(new DataService().GetCourseNames(), n => n.Id == id);
        }

        [Fact]
        public void EmptyDictionaryNamesAreRefusedAndLaterSavesGoOn()
        {
            var service = new DataService();
            var gradeName = new GradeName { Name = "Химия" };
            var courseName = new CourseName { Name = "Практика" };
            service.CreateGradeName(gradeName);
            service.CreateCourseName(courseName);
            // Both saved entries are blanked in memory before the refusals are tried.
            gradeName.Name = courseName.Name = "";
            // The four refusals differ: CreateGradeName returns 0, while the other three calls
            // throw.
            Assert.Equal(0, service.CreateGradeName(new GradeName { Name = "" }));
            Assert.ThrowsAny<Exception>(() => service.CreateCourseName(new CourseName { Name = "" }));
            Assert.ThrowsAny<Exception>(() => service.UpdateGradeName(gradeName));
            Assert.ThrowsAny<Exception>(() => service.UpdateCourseName(courseName));
            Assert.True(service.CreateGradeName(new GradeName { Name = "Физика" }) > 0);
            // The refused update has left gradeName holding its stored name again, not the blank
            // set above.
            Assert.Equal("Химия", gradeName.Name);
        }
    }
}
