using System.Windows.Forms;

namespace Act.Shared.Diagnostics
{
    /// <summary>
    /// A single logged log entry.
    /// </summary>
    internal struct LogMessage
    {
        /// <summary>
        /// Raw severity as logged; locsev holds the version shown in the current language.
        /// </summary>
        public string severity;
        public string type;
        public string date;
        public string time;
        public string message;
        public string errortype;
        public string stacktrace;
        public string category;

        // local in the currently selected format...
        public string locsev;
        /// <summary>
        /// Category text in the current language, used for display alongside the raw category
        /// value.
        /// </summary>
        public string loccat;
        public string loctype;
    }
}
