/*
 * One grade row of a diplom: integer NameId and MarkId, hours as text, and the owning Diplom.
 */
using System.ComponentModel.DataAnnotations;

namespace Diploma.Model
{
    public class Grade
    {

        [Key]
        public int Id { get; set; }

        public int NameId { get; set; }

        [MaxLength(20)]
        public string NbHours { get; set; }

        public int MarkId { get; set; }


        public virtual Diplom Diplom { get; set; }
    }
}
