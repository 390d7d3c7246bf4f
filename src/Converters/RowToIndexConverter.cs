/*
 * Shows a DataGrid row's position counted from 1, and is its own markup extension so XAML can use
 * it inline without a resource.
 */
using System;

using System.Globalization;
using System.Windows.Markup;
using System.Windows.Data;
using System.Windows.Controls;


namespace Diploma.Converters
{
 public   class RowToIndexConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Created by the first ProvideValue and then shared by every XAML use.
        /// </summary>
        private static RowToIndexConverter converter;


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Index 0 shows as 1; anything that isn't a DataGridRow gives -1.
            DataGridRow row = value as DataGridRow;
            if (row != null)
                return row.GetIndex() + 1;

            return -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (converter == null)
                converter = new RowToIndexConverter();
            return converter;
        }
    }
}
