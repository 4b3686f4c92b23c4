using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using JalvoNix.Charting.ChartControlContracts;

namespace JalvoNix.Charting.ChartAdapter
{
    public static class ChartAdapterBootstrapper
    {
        /// <summary>
        /// Prefers the process-bitness subfolder, e.g. base\x64 in a 64-bit process, when the
        /// component DLL exists there, and falls back to the base folder otherwise.
        /// </summary>
        public static IChartControlPresenter CreateInstanceOfChartControlPresenter(ref string executionPath)
        {
            var executionPathX86X64 = Path.Combine(executionPath, Environment.Is64BitProcess ? "x64" : "x86");
            var checkFileNameX86X64 = new FileInfo(Path.Combine(executionPathX86X64, "JalvoNix.Charting.ChartControl.dll"));
            if (checkFileNameX86X64.Exists)
            {
                executionPath = executionPathX86X64;
                return CreateInstanceOfChartControlPresenter(executionPathX86X64);
            }
            return CreateInstanceOfChartControlPresenter(executionPath);
        }

        private static IChartControlPresenter CreateInstanceOfChartControlPresenter(string executionPath)
        {
            try 
            {
                DumpInfoText("CreateInstanceOfChartControlPresenter Path=" + executionPath);
                Console.WriteLine("CreateInstanceOfChartControlPresenter Path=" + executionPath);

                var executionPathName = Path.Combine(executionPath, "JalvoNix.Charting.ChartControl.dll");
                var assembly = Assembly.LoadFrom(executionPathName);
                if (assembly == null)
                {
                    throw new InvalidOperationException(string.Format("Path '{0}' not found!", executionPathName));
                }

                // The first type implementing IChartControlPresenter that yields an instance is
                // used; the interface is matched by name only.
                var typesOfAssembly = assembly.GetTypes();
                foreach (var type in typesOfAssembly)
                {
                    var chartControlPresenterInterface = type.GetInterface("IChartControlPresenter");
                    if (chartControlPresenterInterface == null)
                    {
                        continue;
                    }

                    // CreateInstance needs a public parameterless constructor; types that do not
                    // produce a presenter are skipped.
                    var instance = assembly.CreateInstance(type.FullName) as IChartControlPresenter;
                    if (instance != null)
                    {
                        DumpInfoText("CreateInstanceOfChartControlPresenter Found Path=" + executionPath);
                        return instance;
                    }
                }
            }
            catch(Exception ex)
            {
                // Failures are logged and rethrown so callers still see the original exception.
                Console.WriteLine(ex.Message);
                DumpInfoText("CreateInstanceOfChartControlPresenter failed:" + ex.Message);
                throw;
            }

            // Reached when no type in the assembly yields a presenter; callers then receive null.
            DumpInfoText("CreateInstanceOfChartControlPresenter NOT Found!");
            return null;
        }

        /// <summary>
        /// Output goes only to Debug.WriteLine, so it appears in debug listeners and is dropped in
        /// builds without the DEBUG symbol.
        /// </summary>
        public static void DumpInfoText(string infoText)
        {
            // format: current date time + infoText
            string info = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff");
            info += "  ";
            info += infoText;
            info += Environment.NewLine;

            // write it in the Debug Window
            Debug.WriteLine(info);
        }
    }
}
