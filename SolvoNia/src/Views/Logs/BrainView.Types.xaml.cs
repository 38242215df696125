/*
 * Holds the small types the log view uses: a one-way boolean inverter for bindings, and the
 * LogDefinition record whose index and Name label saved log columns. It also holds plain data
 * holders for events and for one downloaded recording, and a custom formatter that rescales
 * numbers by a factor chosen with a format letter. HerzFormatter joins string.Format through
 * GetFormat and falls back to ordinary formatting for anything it does not scale.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace SolvoNia.Views.Logs
{
    /// <summary>
    /// Interaction logic for BrainView.xaml
    /// </summary>
    public partial class BrainView : UserControl
    {
        #region Converters

        /// <summary>
        /// Inverted CheckBox State
        /// </summary>
        public class BoolConverter : IValueConverter
        {
            /// <summary>
            /// Returns the negation. The value must be a bool, because the unboxing cast throws on
            /// null or any other type.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return !(bool)value;
            }

            /// <summary>
            /// Throws, so bindings that use this converter can only flow from source to target.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region Internal Classes

        /// <summary>
        /// Log Definition Structure
        /// </summary>
        public struct LogDefinition
        {
            /// <summary>
            /// SaveLogs matches this against FlashLogVariable entries to find the definition whose
            /// Name labels a saved log column.
            /// </summary>
            public int index;
            public string Name;
            public byte TypeVariable;
            public double Multiplier;
            public double MinVal;
            public double MaxVal;
            public double Scale;
            public double Adder;
            public double Discard;
            public byte nDiscardPeak;
            public double DiscardGradient;
            public int RndVal;
            public int RndValOffSet;
        }
        #endregion
    }

    public class EventLog
    {
        public int EventsNumber { get; set; }
        public long EventsTime { get; set; }
        public int EventsType { get; set; }
        public string sEventsTime { get; set; }
        public string sEventsType { get; set; }
        public string sImage { get; set; }
        public string EventsNumberFlight { get; set; }
    }


    /// <summary>
    /// Carries the same arrays, record count and variable list that the flash parser fills, so one
    /// downloaded recording can be held as a single object.
    /// </summary>
    public class RegisterdFlyght
    {
        public double[] FlashLogsCount { get; set; }
        public double[] FlashLogsVal1 { get; set; }
        public double[] FlashLogsVal2 { get; set; }
        public double[] FlashLogsVal3 { get; set; }
        public double[] FlashLogsVal4 { get; set; }
        public double[] FlashLogsVal5 { get; set; }
        public double[] FlashLogsVal6 { get; set; }
        public double[] FlashLogsVal7 { get; set; }
        public double[] FlashLogsVal8 { get; set; }
        public double[] FlashLogsVal9 { get; set; }
        public double[] FlashLogsVal10 { get; set; }
        public double[] FlashLogsVal11 { get; set; }
        public double[] FlashLogsVal12 { get; set; }
        public int FlashLogsLenght { get; set; }
        public int[]  FlashLogVariable { get; set;}

        public ushort IDFlight { get; set; }
        public Int64 FlashLastReadIndex { get; set; }
    }

    public class HerzFormatter : IFormatProvider, ICustomFormatter
    {
        #region IFormatProvider Members

        /// <summary>
        /// Returns the specified format
        /// </summary>
        /// <param name="formatType"></param>
        /// <returns></returns>
        public object GetFormat(System.Type formatType)
        {
            // Returning this only for ICustomFormatter makes string.Format route each placeholder
            // through Format below; other requests get null, so the defaults apply.
            if (formatType == typeof(ICustomFormatter))
                return this;
            else
                return null;
        }

        #endregion

        #region ICustomFormatter Members

        /// <summary>
        /// Fomat an arg using a specific fomat string and a specific cultural info object
        /// </summary>
        /// <param name="format"></param>
        /// <param name="arg"></param>
        /// <param name="formatProvider"></param>
        /// <returns></returns>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Only the first character of the format selects the behaviour, so "F2" is treated as
            // "F".
            string formatstring = string.Empty;

            // Format specified, cast to string (sample: {0:F} or {0})
            if (!(string.IsNullOrEmpty(format)))
                formatstring = (format.Length > 1) ? format.Substring(0, 1) : format;
            string returnvalue;
            double dtmp = 0;

            if (arg == null || !double.TryParse(arg.ToString(), out dtmp))
            {
                if (formatstring.Length == 1 && "ABCDEFGHI".Contains(formatstring.ToUpper()))
                    throw new FormatException(string.Format("The format of '{0}' is invalid.", format));
                try
                {
                    return HandleOtherFormats(format, arg);
                }
                catch (FormatException ex)
                {
                    throw new FormatException(string.Format("The format of '{0}' is invalid.", format), ex);
                }
            }

            // Letters A–I, in either case, multiply the parsed value by a fixed factor. For
            // example, {0:C} with 250 yields 12.5, and {0:F2} with 3 yields 1.5 rather than a
            // two-decimal number.
            switch (formatstring.ToUpper())
            {

                case "A":
                    dtmp = (dtmp * 0.01);
                    break;

                case "B":
                    dtmp = (dtmp * 0.02);
                    break;

                case "C":
                    dtmp = (dtmp * 0.05);
                    break;

                case "D":
                    dtmp = (dtmp * 0.1);
                    break;

                case "E":
                    dtmp = (dtmp * 0.2);
                    break;

                case "F":
                    dtmp = (dtmp * 0.5);
                    break;

                case "G":
                    dtmp = (dtmp * 0.008);
                    break;
                case "H":
                    dtmp = (dtmp * 0.006);
                    break;
                case "I":
                    dtmp = (dtmp * 0.004);
                    break;

                // Other letters, an empty format, and numeric arguments with no format all fall
                // through to HandleOtherFormats with the full original format string.
                default:
                    // Catch all for all other formats and arg types
                    try
                    {
                        returnvalue = HandleOtherFormats(format, arg);
                    }
                    catch (FormatException ex)
                    {
                        throw new FormatException(string.Format("The format of '{0}' is invalid.", format), ex);
                    }
                    return returnvalue;
            }

            // The scaled value is converted with the current culture and no format, so its digits
            // and decimal separator follow the user's settings.
            returnvalue = Convert.ToString(dtmp).Trim();
            return returnvalue;

        }

        #endregion

        /// <summary>
        /// Handle other string formats using IFormattable and toString() calls.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="arg"></param>
        /// <returns></returns>
        private string HandleOtherFormats(string format, object arg)
        {
            // IFormattable arguments get the format applied with the current culture; other
            // arguments use ToString, and null becomes an empty string.
            if (arg is IFormattable)
                return ((IFormattable)arg).ToString(format, CultureInfo.CurrentCulture);
            else if (arg != null)
                return arg.ToString();
            else
                return string.Empty;
        }

    }
}
