using System;

namespace Act.Shared.Diagnostics
{
    /// <summary>
    /// Display text of the values of a log entry.
    /// </summary>
    public sealed class TraceFormatter
    {
        private TraceFormatter()
        {
        }

        /// <summary>
        /// Text shown for a raw value of the log (an entry type, a message).
        /// </summary>
        public static string FormatMsg(string msg)
        {
            return msg == null ? string.Empty : msg;
        }

        /// <summary>
        /// Text shown for an enum value of the log: its name.
        /// </summary>
        public static string FormatEnum(Type enumType, object value)
        {
            return Enum.GetName(enumType, value);
        }
    }
}
