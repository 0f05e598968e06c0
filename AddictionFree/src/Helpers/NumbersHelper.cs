/*
 * Converts a number to Arabic-Indic digits one character at a time, keeping only digits and the
 * decimal point.
 */
using System.Text;

namespace AddictionFree.Helpers
{
    public static class NumbersHelper
    {
        public static string TranslateNumber(double number)
        {
            var builder = new StringBuilder();
            // ToString uses the current culture, so the separators it produces depend on that
            // culture. Only '.' is mapped, to ','. For example, 12.5 in a culture using a dot
            // becomes the digits for 1 and 2, a comma, then 5.
            var numberText = number.ToString();

            for (int i = 0; i < numberText.Length; i++)
            {
                switch (numberText[i])
                {
                    case '0':
                        builder.Append('٠');
                        break;
                    case '1':
                        builder.Append('١');
                        break;
                    case '2':
                        builder.Append('٢');
                        break;
                    case '3':
                        builder.Append('٣');
                        break;
                    case '4':
                        builder.Append('٤');
                        break;
                    case '5':
                        builder.Append('٥');
                        break;
                    case '6':
                        builder.Append('٦');
                        break;
                    case '7':
                        builder.Append('٧');
                        break;
                    case '8':
                        builder.Append('٨');
                        break;
                    case '9':
                        builder.Append('٩');
                        break;
                    case '.':
                        builder.Append(',');
                        break;
                    // Any other character, such as a minus sign, a ',' separator or an exponent
                    // letter, is dropped from the result.
                    default:
                        break;
                }
            }

            return builder.ToString();
        }
    }
}
