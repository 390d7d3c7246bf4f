using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace Diploma.Model
{
    /// <summary>
    /// Keeps one context for its whole lifetime; entities returned here stay tracked by it, and the
    /// Update methods rely on that.
    /// </summary>
    public class DataService : IDataService
    {
        DiplomContext context;
        public DataService()
        {
            // The context constructor registers its own initializer after this, and the last
            // registration for a context type is the one used.
            Database.SetInitializer(
  new MigrateDatabaseToLatestVersion<DiplomContext,Diploma.Migrations.Configuration>());

            context = new DiplomContext();
        }

        public ObservableCollection<Diplom> GetDiploms()
        {
            ObservableCollection<Diplom> ldip = new ObservableCollection<Diplom>();
            // Each call queries the database and returns a new collection.
            foreach (Diplom dpl in context.Diploms)
            {
                ldip.Add(dpl);
            }
            return ldip;
         }


        public int CreateDiplom(Diplom dpl)
        {
            context.Diploms.Add(dpl);
            try
            {
                context.SaveChanges();
            }
            catch (Exception)
            {
                // A refused diplom and its grades and courses leave the context, or every later save
                // fails too; detaching empties its lists, so they are filled again for another try.
                var grades = dpl.Grades.ToList();
                var courses = dpl.Courses.ToList();
                foreach (var entry in context.ChangeTracker.Entries().Where(e => e.State == EntityState.Added).ToList())
                    entry.State = EntityState.Detached;
                grades.ForEach(dpl.Grades.Add);
                courses.ForEach(dpl.Courses.Add);
                throw;
            }
        
            return dpl.Id;
        }

        /// <summary>
        /// SaveChanges writes every pending change in the context, not only dpl, so dpl must come
        /// from this context. Returns 0 when saving throws.
        /// </summary>
        public int UpdateDiplom(Diplom dpl)
        {
            try
            {
                // Grades and courses taken out of a diplom's lists can't stand alone: they go too.
                context.Grades.RemoveRange(context.Grades.Local.Where(g => g.Diplom == null).ToList());
                context.Courses.RemoveRange(context.Courses.Local.Where(c => c.Diplom == null).ToList());
                context.SaveChanges();
                return dpl.Id;
            }
            catch (Exception)
            {
                return 0;
            }
            
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public int DeleteDiplom(Diplom dpl)
        {
            // Diplom_Id is NOT NULL, so the diplom's grades and courses are deleted with it.
            context.Grades.RemoveRange(dpl.Grades.ToList());
            context.Courses.RemoveRange(dpl.Courses.ToList());
            context.Diploms.Remove(dpl);
            context.SaveChanges();
            return 0; 
        }


        public ObservableCollection<GradeName> GetGradeNames()
        {
            ObservableCollection<GradeName> lspls = new ObservableCollection<GradeName>();
            foreach (GradeName gspl in context.GradeNames)
            {
                lspls.Add(gspl);
            }
            return lspls;
        }


        /// <summary>
        /// Returns the new Id, or 0 when saving throws.
        /// </summary>
        public int CreateGradeName(GradeName spl)
        {
            
            try
            {
                context.GradeNames.Add(spl);
                context.SaveChanges();
       
                return spl.Id;
            }
            catch (Exception)
            {
                // A refused name leaves the context, or every later save fails too.
                context.Entry(spl).State = EntityState.Detached;
                return 0;
            }
        }

        /// <summary>
        /// Saves whatever the context is tracking and returns spl.Id.
        /// </summary>
        public int UpdateGradeName(GradeName spl)
        {
            try
            {
                context.SaveChanges();
            }
            catch (Exception)
            {
                // A refused name goes back to its stored value, or every later save fails too.
                context.Entry(spl).Reload();
                throw;
            }

            return spl.Id;
        }

        public int DeleteGradeName(GradeName spl)
        {
            context.GradeNames.Remove(spl);
            context.SaveChanges();
            return 0;
        }


        public ObservableCollection<CourseName> GetCourseNames()
        {
            ObservableCollection<CourseName> lcrss = new ObservableCollection<CourseName>();
            foreach (CourseName crs in context.CourseNames)
            {
                lcrss.Add(crs);
            }
            return lcrss;
        }


        public int CreateCourseName(CourseName spl)
        {

            context.CourseNames.Add(spl);
            try
            {
                context.SaveChanges();
            }
            catch (Exception)
            {
                // A refused name leaves the context, or every later save fails too.
                context.Entry(spl).State = EntityState.Detached;
                throw;
            }

            return spl.Id;
         
        }

        public int UpdateCourseName(CourseName spl)
        {
            try
            {
                context.SaveChanges();
            }
            catch (Exception)
            {
                // A refused name goes back to its stored value, or every later save fails too.
                context.Entry(spl).Reload();
                throw;
            }

            return spl.Id;
        }

        public int DeleteCourseName(CourseName spl)
        {
            context.CourseNames.Remove(spl);
            context.SaveChanges();
            return 0;
        }
    }
}
