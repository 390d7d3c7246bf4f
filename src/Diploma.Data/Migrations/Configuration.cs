/*
 * Migration settings for the diplom context. Automatic migrations are off, so schema changes need
 * explicit migrations, and seeding adds no data.
 */
using Diploma.Model;
using System.Data.Entity.Core;
using System.Data.Entity.Migrations;

namespace Diploma.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<Diploma.Model.DiplomContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(Diploma.Model.DiplomContext context)
        {
           
        }
    }
}
