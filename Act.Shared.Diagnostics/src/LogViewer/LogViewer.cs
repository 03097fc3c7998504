/*
 * Opens the Viewer form and runs its message loop, passing true only when the first argument is
 * exactly "-x".
 */
using System.Windows.Forms;

namespace Act.Shared.Diagnostics.LogViewer
{
    class LogViewer
    {
        public static void Main(string[] args)
        {
            bool showLast = false;

            if (args != null && args.Length > 0 && args[0] == "-x")
            {
                showLast = true;
            }

            Application.Run(new Viewer(showLast));
        }
    }
}
