/*
 * Entity Framework context for the diplom database, reached through the connection string named
 * DiplomDBContext. It holds sets for diploms, their grades and courses, and the grade and course
 * name lists. Its initializer builds the schema with hand-written SQLite statements rather than
 * from the model, so table shapes live in two places that must agree. Grades and Courses each
 * carry a NOT NULL Diplom_Id that references Diploms, so every such row belongs to exactly one
 * diplom.
 */
using System.Data.Entity;


namespace Diploma.Model
{
    class DiplomContext: DbContext
    {
        public DiplomContext() : base("name=DiplomDBContext")
        {
           // Registered on every construction of the context, before any query or save on it.
           Database.SetInitializer(new BlankContextInitializer()); 
        }
        public DbSet<Diplom> Diploms { get; set; }

        public DbSet<Grade> Grades { get; set; }

        public DbSet<Course> Courses { get; set; }

        public DbSet<GradeName> GradeNames { get; set; }

        public DbSet<CourseName> CourseNames { get; set; }


    
        /// <summary>
        /// Overrides the whole initialization. It creates the database if it is missing, then
        /// ensures each table exists. Existing tables are never altered, so a column added to an
        /// entity must also be added to the matching statement here, and an existing database needs
        /// that change applied separately.
        /// </summary>
        private class BlankContextInitializer : CreateDatabaseIfNotExists<DiplomContext>
        {
            public override void InitializeDatabase(DiplomContext context)
            {
                // Runs first so the table statements have a database to run against.
                context.Database.CreateIfNotExists();
                // Diploms is created before Grades and Courses, the two tables that reference it.
                context.Database.ExecuteSqlCommand(_createSql1);
                context.Database.ExecuteSqlCommand(_createSql2);
                context.Database.ExecuteSqlCommand(_createSql3);
                context.Database.ExecuteSqlCommand(_createSql4);
                context.Database.ExecuteSqlCommand(_createSql5);


            }
            /// <summary>
            /// Sizes and nullability follow the attributes on Diplom; D3 and D6 are the NOT NULL
            /// dates, F8 the nullable one.
            /// </summary>
            private readonly string _createSql1 = @"CREATE TABLE IF NOT EXISTS [Diploms] (
                      [Id] integer  NOT NULL PRIMARY KEY AUTOINCREMENT
                    , [D1] nvarchar(80) NOT NULL
                    , [D2] nvarchar(20) NOT NULL
                    , [D3] datetime NOT NULL
                    , [D4] nvarchar(80)  DEFAULT NULL
                    , [D5] nvarchar(420) DEFAULT NULL
                    , [D6] datetime NOT NULL
                    , [D7] nvarchar(20) DEFAULT NULL
                    , [D8] nvarchar(20) DEFAULT NULL
                    , [F0] nvarchar(240) DEFAULT NULL
                    , [F1] nvarchar(240) DEFAULT NULL
                    , [F2] nvarchar(240) DEFAULT NULL
                    , [F8] datetime  DEFAULT NULL
                    , [F9] nvarchar(160) DEFAULT NULL
                    , [F10] nvarchar(80) DEFAULT NULL
                    , [F11] nvarchar(80)  DEFAULT NULL
                    , [F16] nvarchar(3) DEFAULT NULL
                    , [F17] nvarchar(3) DEFAULT NULL
                    , [F18] nvarchar(3) DEFAULT NULL
                 );";

            /// <summary>
            /// NbHours is text, not a number. Diplom_Id is the column name Entity Framework expects
            /// by convention for the Grade.Diplom navigation, which has no key property of its own.
            /// </summary>
            private readonly string _createSql2 = @"CREATE TABLE IF NOT EXISTS[Grades] (
                              [Id] integer   NOT NULL PRIMARY KEY AUTOINCREMENT
                              ,[NameId] integer NOT NULL
                              ,[NbHours] nvarchar(20) DEFAULT NULL
                              ,[MarkId] integer NOT NULL
                              ,[Diplom_Id] integer NOT NULL
                              ,FOREIGN KEY(Diplom_Id) REFERENCES Diploms(Id)
                              );";

            /// <summary>
            /// Name is NOT NULL and at most 80 characters, like GradeName.Name.
            /// </summary>
            private readonly string _createSql3 = @"CREATE TABLE IF NOT EXISTS [GradeNames] (
                                [Id] integer   NOT NULL PRIMARY KEY AUTOINCREMENT
                               ,[Name] nvarchar(80)  NOT NULL
                            );";
            /// <summary>
            /// Same shape as Grades except for NbHours; Diplom_Id backs Course.Diplom.
            /// </summary>
            private readonly string _createSql4 = @"CREATE TABLE IF NOT EXISTS[Courses] (
                              [Id] integer   NOT NULL PRIMARY KEY AUTOINCREMENT
                              ,[NameId] integer NOT NULL
                              ,[MarkId] integer NOT NULL
                              ,[Diplom_Id] integer NOT NULL
                              ,FOREIGN KEY(Diplom_Id) REFERENCES Diploms(Id)
                              );";

            /// <summary>
            /// Same limits as CourseName.Name.
            /// </summary>
            private readonly string _createSql5 = @"CREATE TABLE IF NOT EXISTS[CourseNames] (
                              [Id] integer   NOT NULL PRIMARY KEY AUTOINCREMENT
                               ,[Name] nvarchar(80)  NOT NULL
                              );";


        }
    }
}
