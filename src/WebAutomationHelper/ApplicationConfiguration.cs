/*
 * Turns on visual styles and GDI+-free text rendering defaults for the WinForms application.
 */
namespace WebAutomationHelper
{
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
