/*
 * Holds one diplom record with its lists of grades and courses. Its length limits and required
 * fields match the columns of the Diploms table. The constructor gives both lists empty
 * collections, so items can be added before the record is first saved.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Diploma.Model
{
    public class Diplom
    {
        public Diplom()
        {
            Grades = new ObservableCollection<Grade>();
            Courses= new ObservableCollection<Course>();

        }

        [Key]
        public int Id { get; set; }

        [Required]
        [MaxLength(80)]
        public string D1 { get; set; }

        [Required]
        [MaxLength(20)]
        public string D2 { get; set; }


        /// <summary>
        /// A DateTime is never null, so Required adds nothing here; an unset D3 or D6 is saved as
        /// DateTime.MinValue.
        /// </summary>
        [Required]
        public DateTime D3 { get; set; }

        [MaxLength(80)]
        public string D4 { get; set; }

        [MaxLength(420)]
        public string D5 { get; set; }

        public DateTime D6 { get; set; }

        [MaxLength(20)]
        public string D7 { get; set; }

        [MaxLength(20)]
        public string D8 { get; set; }
        
        [MaxLength(240)]
        public string F0 { get; set; }
        [MaxLength(240)]
        public string F1 { get; set; }
        [MaxLength(240)]
        public string F2 { get; set; }

        /// <summary>
        /// Non-nullable even though its column allows NULL, so every saved record carries a value
        /// here.
        /// </summary>
        public DateTime F8 { get; set; }

        [MaxLength(160)]
        public string F9 { get; set; }
        [MaxLength(80)]
        public string F10 { get; set; }
        [MaxLength(80)]
        public string F11 { get; set; }

        [MaxLength(3)]
        public string F16 { get; set; }
        [MaxLength(3)]
        public string F17 { get; set; }
        [MaxLength(3)]
        public string F18 { get; set; }

        /// <summary>
        /// Virtual lets Entity Framework load these lists lazily; rows link back through Diplom_Id.
        /// </summary>
        public virtual ObservableCollection<Grade> Grades { get; set; }
        public virtual ObservableCollection<Course> Courses { get; set; }
    }
}
