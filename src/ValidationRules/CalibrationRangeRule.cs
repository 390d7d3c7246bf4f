/*
 * A WPF validation rule that accepts text whose integer value lies within Min to Max inclusive.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Diploma.ValidationRules
{
    public class CalibrationRangeRule : ValidationRule
    {
        /// <summary>
        /// Both bounds start at 0, so until they are set only 0 or empty text passes.
        /// </summary>
        int _min;
        int _max;

        public CalibrationRangeRule()
        {
        }

        public int Min
        {
            get { return this._min; }
            set { this._min = value; }
        }

        public int Max
        {
            get { return this._max; }
            set { this._max = value; }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int temp = 0;
            try
            {
                // Empty text skips parsing and is checked as 0. With Min 1 and Max 10, empty text
                // fails on range, "5" passes, and "a5" fails as non-numeric.
                if (((string)value).Length > 0)
                    temp = Int32.Parse((String)value);
            }
            catch (Exception argh)
            {
                // Any exception in the try lands here, including a null or non-string value or a
                // number beyond Int32. Its message is appended to the text.
                return new ValidationResult(false, "Нечисловые символы "+argh.Message);
            }

            if ((temp < Min) || (temp > Max))
            {
                return new ValidationResult(false,
                  "Введите число в диапозоне: " + Min + " - " + Max + ".");
            }
            else
            {
                return new ValidationResult(true, null);
            }
        }

    }
}
