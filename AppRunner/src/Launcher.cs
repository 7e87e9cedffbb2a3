/*
 * Starts the Windows Forms application. Before any window exists it sets a registry value for
 * performance counters. Unless IsNGen reports true, it also runs a generator program from the
 * assembly's directory and waits for it to finish. It then enables visual styles, sends unhandled
 * UI-thread exceptions to a warning box, opens the first command-line argument in the main window
 * and runs the message loop.
 */
namespace AppRunner
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Diagnostics;
	using System.Threading;
	using YGlobalDefinitions;
	using YSurgery;
	using YTranslator;
	using CPlayBack;
	
	public abstract class Launcher
	{
		[STAThread]
		static void Main() 
		{
			MainForm mainForm = null;		
			
			EnablePerformanceCounters();
			NGenAssemblies();
			
			try
			{
				Application.EnableVisualStyles();
				Application.DoEvents();
			}
			catch(Exception){}
			
			Application.ThreadException +=
				new ThreadExceptionEventHandler(OnThreadException);
			
			// GetCommandLineArgs puts the executable path at index 0, so args[1] is the first user
			// argument.
			string[] args = Environment.GetCommandLineArgs();
			
			mainForm = new MainWindow();
			
			if (args.Length > 1)
			{
				mainForm.OpenFile(args[1], true);
			}
			
			Application.Run(mainForm);
		}
		
		public static void ExitIfNoWindow() 
		{
			// A zero handle means no main window exists, and the process then exits with code 0.
			if(Process.GetCurrentProcess().MainWindowHandle ==  IntPtr.Zero)
			{
				Environment.Exit(0);
			}
		}
		
		public static void OnThreadException(object sender, ThreadExceptionEventArgs t)
		{
			GC.Collect();
			
			MessageBox.Show(t.Exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		
		private static void EnablePerformanceCounters() 
		{
			try
			{
				// If the key is missing, OpenSubKey returns null and SetValue throws; that and a
				// denied write are both swallowed.
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
					AppConstants.PerfCountersRegistryPath,
					true))
					key.SetValue(AppConstants.DisablePerfCountersValue,0);
			}	
			catch (Exception) {}
		}
		
		private static void NGenAssemblies()
		{
			string sMyExeName;

            try
            {
                if (IsNGen()) return;

                sMyExeName = Assembly.GetExecutingAssembly().Location;

                string sCurrentDllDir = Path.GetDirectoryName(sMyExeName);

                ProcessStartInfo info = new ProcessStartInfo();
                info.WorkingDirectory = sCurrentDllDir;
                info.ErrorDialog      = true;
                info.FileName         = Path.Combine(sCurrentDllDir, AppConstants.GeneratorInfo.GeneratorExeName);
                // The directory is quoted so that a path containing spaces reaches the generator
                // as one argument.
                info.Arguments        = "\"" + sCurrentDllDir + "\"";

                Process NGenMyPlayApp = Process.Start(info);
                if (NGenMyPlayApp != null)
                {
                    NGenMyPlayApp.WaitForExit();
                    NGenMyPlayApp.Dispose();
                }
            }
            catch
            {
                Globals.MessageBoxShow(false, "Error ngen'ing");
            }
        }
        
        private static bool IsNGen()
        {
            ProcessModule MainModule =
                Process.GetCurrentProcess().MainModule;

            string sMainModuleName = MainModule.ModuleName;

            foreach (ProcessModule Module in
                Process.GetCurrentProcess().Modules)
            {
                // Returns true when a loaded module shares the main module's name, ignoring case,
                // but comes from a different file path.
                if (0 == String.Compare(Module.ModuleName,
                    sMainModuleName, true))
                {
                    if (0 != String.Compare(Module.FileName,
                          MainModule.FileName, true))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
		
		protected Launcher()
		{
		}
	}
}
