/*
 * One course row of a diplom: integer NameId and MarkId, plus the owning Diplom, stored as
 * Diplom_Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Diploma.Model
{
    public class Course
    {
        [Key]
        public int Id { get; set; }

        public int NameId { get; set; }

        public int MarkId { get; set; }

        public virtual Diplom Diplom { get; set; }
    }
}
