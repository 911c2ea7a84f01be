// Stand-in for AutoCAD's application object: the preferences that iutility reaches by late binding.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static object AcadApplication { get; } = new AcadApplication();
    }

    public class AcadApplication
    {
        public AcadPreferences Preferences { get; } = new AcadPreferences();
    }

    public class AcadPreferences
    {
        public AcadPreferencesFiles Files { get; } = new AcadPreferencesFiles();
    }

    public class AcadPreferencesFiles
    {
        public string SupportPath { get; set; } = string.Empty;
    }
}
