using Microsoft.VisualBasic.Logging;

namespace Moadian_Win
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            var path = Application.ExecutablePath;
            var dirPath = Path.GetDirectoryName(path);
            Directory.SetCurrentDirectory(dirPath);
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            ApplicationConfiguration.Initialize();
            Application.Run(new Login());
        }
    }
}
