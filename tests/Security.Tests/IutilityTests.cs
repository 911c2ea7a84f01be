/*
 * Exercises DLLWraper against the CAD host, with GblVal.AppPath pointed at a fresh temporary
 * folder and the test registry tree cleared before each test, because xUnit builds a new instance
 * per test. Release writes CADdirektVVS.in with a release registry key, and the tests switch that
 * key to show that environment values are stored differently per release. The other tests cover
 * system variables and posted commands, the line-type and text-height lists with and without their
 * config files, text-style listing and support-path registration.
 */
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using iutility;
using Microsoft.Win32;
using VVSDirectUI;
using Xunit;

namespace Security.Tests
{
    public class IutilityTests
    {
        private const string R24 = "Software\\IxdeRoVVS\\Tests\\AutoCAD\\R24.0\\ACAD-5001:409";
        private const string R18 = "Software\\IxdeRoVVS\\Tests\\AutoCAD\\R18.0\\ACAD-8001:409";
        private readonly string appPath = Path.Combine(Path.GetTempPath(), "iutility-tests");

        public IutilityTests()
        {
            if (Directory.Exists(appPath)) Directory.Delete(appPath, true);
            Directory.CreateDirectory(appPath);
            GblVal.AppPath = appPath;
            // Passing false means a missing tree is not an error, so the first run on a clean
            // machine passes.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\IxdeRoVVS\\Tests\\AutoCAD", false);
        }

        private void Release(string key)
        {
            // The line has the form AutoCAD$ followed by the registry key. Each call overwrites
            // the file, so the latest Release decides.
            File.WriteAllText(Path.Combine(appPath, "CADdirektVVS.in"), "AutoCAD$" + key + "\n");
        }

        private static string GetEnv(string name)
        {
            // The wrapper writes the value into the builder passed to it, so the result is read
            // from the builder afterwards.
            StringBuilder sb = new StringBuilder(256);
            DLLWraper.InvokeacedGetEnv(name, sb);
            return sb.ToString();
        }

        [Fact]
        public void Environment_goes_through_the_registry_from_R20_and_the_CAD_before()
        {
            Release(R24);
            DLLWraper.InvokeacedSetEnv("VVSDir", "C:\\VVS24");
            // For the R24.0 key the value must appear under that key's FixedProfile\General and
            // also read back through GetEnv.
            Assert.Equal("C:\\VVS24", Registry.CurrentUser.OpenSubKey(R24 + "\\FixedProfile\\General").GetValue("VVSDir"));
            Assert.Equal("C:\\VVS24", GetEnv("VVSDir"));

            Release(R18);
            DLLWraper.InvokeacedSetEnv("VVSDir", "C:\\VVS18 åäö");
            // For the R18.0 key nothing is written under the registry key, yet the value,
            // non-ASCII letters included, still round-trips through the CAD call.
            Assert.Null(Registry.CurrentUser.OpenSubKey(R18 + "\\FixedProfile\\General"));
            Assert.Equal("C:\\VVS18 åäö", GetEnv("VVSDir"));

            // The sds_ pair stores under the fixed CAD config key below. The test removes that
            // value by hand because the constructor only clears the test tree, and DeleteValue
            // would throw if the value were absent.
            DLLWraper.Invokesds_setenv("VVSTestDir", "D:\\ZW");
            StringBuilder zw = new StringBuilder();
            DLLWraper.Invokesds_getenv("VVSTestDir", zw);
            Assert.Equal("D:\\ZW", zw.ToString());
            Registry.CurrentUser.OpenSubKey("Software\\ZWSOFT\\ZWCAD\\2015\\en-US\\Settings\\UserConfig\\Config", true).DeleteValue("VVSTestDir");
        }

        [Fact]
        public void System_variables_and_commands_reach_the_CAD()
        {
            StringBuilder value = new StringBuilder(256);
            DLLWraper.InvokeacedSetVar("TEXTSIZE", 2.5);
            DLLWraper.InvokeacedGetVar("TEXTSIZE", value);
            // The double 2.5 is expected back as the text "2.5".
            Assert.Equal("2.5", value.ToString());

            value.Clear();
            DLLWraper.Invokesds_SetVar("LTSCALE", 10);
            DLLWraper.Invokesds_GetVar("LTSCALE", value);
            Assert.Equal("10", value.ToString());

            // These calls are only checked not to throw; no result is asserted.
            DLLWraper.InvokeacedPostCommand("_.REGEN ");
            DLLWraper.InvokesdsPostCommand();
            DLLWraper.InvokesdsPostCommand2("_.ZOOM _E ");
        }

        [Fact]
        public void Line_types_and_text_heights_come_from_their_files_or_the_built_in_lists()
        {
            // With no config files in the fresh AppPath, the built-in lists are used: 174 line
            // types, and a map from display text to height.
            Assert.Equal(174, DLLWraper.GetLineTypeList().Count);
            Assert.Equal("2.5", DLLWraper.GetTexHeightList()["Texthöjd 2,5 mm"]);

            File.WriteAllText(Path.Combine(appPath, "CADdirektVVSLIN.config"), "<configuration><LineTypes><LineType>VVS1</LineType><LineType>GAS_LINE</LineType></LineTypes></configuration>");
            File.WriteAllText(Path.Combine(appPath, "CADdirektVVSLTLine.config"), "<configuration><TextHeights><TextHeight DisplayText=\"Liten\">1.5</TextHeight></TextHeights></configuration>");
            // Once the files exist they replace the built-in lists entirely, so only the listed
            // entries come back, in file order.
            Assert.Equal(new[] { "VVS1", "GAS_LINE" }, DLLWraper.GetLineTypeList());
            Assert.Equal("1.5", Assert.Single(DLLWraper.GetTexHeightList()).Value);
        }

        [Fact]
        public void Text_styles_are_added_once_ignoring_case()
        {
            HostApplicationServices.WorkingDatabase = new Database();
            // The second call on the same database must give the same list, so the styles added by
            // the first call are not added again.
            Assert.Equal(new[] { "Standard", "Arial", "Isocp", "Isocp2" }, DLLWraper.GetTextStyleList());
            Assert.Equal(new[] { "Standard", "Arial", "Isocp", "Isocp2" }, DLLWraper.GetTextStyleList());

            Database db = HostApplicationServices.WorkingDatabase = new Database();
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                ((SymbolTable)trans.GetObject(db.TextStyleTableId, OpenMode.ForWrite)).Add(new TextStyleTableRecord { Name = "ARIAL" });
            }
            // An existing style named ARIAL keeps Arial from being added, and its own case and
            // position are kept.
            Assert.Equal(new[] { "Standard", "ARIAL", "Isocp", "Isocp2" }, DLLWraper.GetTextStyleList());
        }

        [Fact]
        public void Support_path_gets_the_program_folder_once()
        {
            // A second call still returns true, but the Single check below shows that appPath
            // appears in the support path only once.
            Assert.True(DLLWraper.AddSupportPath());
            Assert.True(DLLWraper.AddSupportPath());
            string supportPath = ((AcadApplication)Application.AcadApplication).Preferences.Files.SupportPath;
            Assert.Single(supportPath.Split(';').Where(p => p == appPath));
        }
    }
}
