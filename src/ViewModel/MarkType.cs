/*
 * Mark options with explicit values from 6 down to 2, so stored numbers stay fixed if members are
 * reordered.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Diploma.ViewModel
{
    public enum MarkType
    {
        отлично = 6,

        хорошо = 5,

        удовлетворительно = 4,

        зачтено = 3,

        x = 2
    }
}
