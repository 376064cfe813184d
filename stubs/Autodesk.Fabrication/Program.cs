// The host runner: does the host program's part for the add-in (loads the host data, starts the add-in, runs the message loop).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Fabrication.ApplicationServices;
using WinForms = System.Windows.Forms;

namespace Autodesk.Fabrication
{
    public static class Program
    {
        /// <summary>
        /// Autodesk.Fabrication.exe data.json addin.dll: loads the data, creates the add-in's one
        /// public IExternalApplication class, calls Execute, then runs the message loop until every
        /// open form is closed.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: Autodesk.Fabrication.exe <host data .json> <add-in .dll>");
                return 1;
            }

            Type startType;
            try
            {
                Host.Load(args[0]);
                var types = Assembly.LoadFrom(Path.GetFullPath(args[1])).GetExportedTypes()
                    .Where(t => t.IsClass && !t.IsAbstract && typeof(IExternalApplication).IsAssignableFrom(t))
                    .ToList();
                if (types.Count != 1)
                {
                    Console.Error.WriteLine("{0} must hold exactly one public class implementing IExternalApplication; it holds {1}.", args[1], types.Count);
                    return 1;
                }

                startType = types[0];
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Cannot start: " + e.Message);
                return 1;
            }

            WinForms.Application.EnableVisualStyles();
            WinForms.Application.SetCompatibleTextRenderingDefault(false);
            ((IExternalApplication)Activator.CreateInstance(startType)).Execute();

            // Run ends when its form closes; forms still open keep the loop going.
            while (WinForms.Application.OpenForms.Count > 0)
            {
                WinForms.Application.Run(WinForms.Application.OpenForms[0]);
            }

            return 0;
        }
    }
}
