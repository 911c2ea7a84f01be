/*
 * Runs a console walk-through of iutility's DLLWraper calls on AutoCAD's API. It reads the release
 * key, the line types, the text heights and the text styles, then adds a support path. Next it
 * writes an environment value and a system variable and reads each back into a StringBuilder, and
 * finally it posts a zoom command. AppPath is set first, so both the log and VVSDirPath point at
 * this example's own folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using iutility;
using VVSDirectUI;

namespace CadExample
{
    /// <summary>
    /// The plug-in's part: iutility's CAD calls, here on the CAD stand-ins.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            GblVal.AppPath = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Console.WriteLine("Release key: " + DLLWraper.GetACRegistryKey());

            List<string> lineTypes = DLLWraper.GetLineTypeList();
            // GetRange(0, 3) throws when fewer than three line types come back.
            Console.WriteLine("Line types: " + lineTypes.Count + ", first " + string.Join(", ", lineTypes.GetRange(0, 3)));
            foreach (KeyValuePair<string, string> height in DLLWraper.GetTexHeightList())
                Console.WriteLine(height.Key + " = " + height.Value);
            Console.WriteLine("Text styles: " + string.Join(", ", DLLWraper.GetTextStyleList()));

            Console.WriteLine("AddSupportPath: " + DLLWraper.AddSupportPath() + ", support path " + ((AcadApplication)Application.AcadApplication).Preferences.Files.SupportPath);

            DLLWraper.InvokeacedSetEnv("VVSDirPath", GblVal.AppPath);
            // The builder is handed to InvokeacedGetEnv with room for 256 characters, and what it
            // holds afterwards is printed.
            StringBuilder env = new StringBuilder(256);
            DLLWraper.InvokeacedGetEnv("VVSDirPath", env);
            Console.WriteLine("Environment VVSDirPath = " + env);

            DLLWraper.InvokeacedSetVar("TEXTSIZE", 2.5);
            StringBuilder var = new StringBuilder(256);
            DLLWraper.InvokeacedGetVar("TEXTSIZE", var);
            Console.WriteLine("System variable TEXTSIZE = " + var);

            // In AutoCAD command strings, the leading "_." asks for the built-in English command,
            // and the trailing space ends the input as Enter would.
            DLLWraper.InvokeacedPostCommand("_.ZOOM _E ");
        }
    }
}
