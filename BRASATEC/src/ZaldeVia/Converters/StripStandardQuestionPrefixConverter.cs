/*
 * Builds display text for a library item from three bound values: a name string, an optional flag,
 * and an optional library node. When the flag is true and the name is not null, leading numeric
 * characters are removed from the name. When the node is a block, its child count is appended in
 * parentheses, not counting children whose names start with "PageBreak".
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using BRASATEC.LighthouseStudio.Classes.Library;

namespace BRASATEC.ZaldeVia.Converters
{
    public class StripStandardQuestionPrefixConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string value = (string)values[0]; ;
            bool showQuestionPrefix = false;
            if (values[1] != DependencyProperty.UnsetValue)
            {
                showQuestionPrefix = (bool) values[1];
            }

            string returnStr = value != null && showQuestionPrefix ? StripNumericPrefix(value) : value;

            if (values[2] != null && values[2] != DependencyProperty.UnsetValue)
            {
                LibraryNode node = (LibraryNode) values[2];
                if (node.NodeType == LibraryNodeType.Block)
                {
                    returnStr = $"{returnStr} ({node.Children.Count(v => !v.Name.StartsWith("PageBreak"))})";
                }
            }

            return returnStr;
        }

        /// <summary>
        /// Returns the text from the first non-numeric character onward, so "12Intro" gives
        /// "Intro". An empty name, or one made only of numeric characters, returns null.
        /// </summary>
        private string StripNumericPrefix(string value)
        {
            string returnVal = null;
            for (int i = 0; i < value.Length; i++)
            {
                if (!Char.IsNumber(value[i]))
                {
                    returnVal = value.Substring(i);
                    break;
                }
            }
            return returnVal;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
