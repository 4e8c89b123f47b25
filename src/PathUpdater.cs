/*
 * Appends the running executable's folder to the machine-wide Path registry value unless an
 * expanded entry already matches it; otherwise it says the executable may be deleted. Any
 * exception is printed and the program waits for Enter.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace AddThisDirToPath
{
    class PathUpdater
    {
        [STAThread]
        static void Main(string[] args)
        {
			try
			{
				//Try to write to the SYSTEM hive. This requires elevated privileges.
				Microsoft.Win32.RegistryKey HLMpath = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
					@"SYSTEM\CurrentControlSet\Control\Session Manager\Environment", true);
				
				// Read unexpanded so references like %SystemRoot% survive the rewrite.
				String Path = (String)HLMpath.GetValue("Path", "",
					Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
				String BinPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
				
				// Case-insensitive test of each expanded entry, so no listed folder that merely contains this one
				// also counts as present.
				if (!Array.Exists(Environment.ExpandEnvironmentVariables(Path).Split(';'),
					p => p.TrimEnd('\\').Equals(BinPath.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase)))
				{
					// A separator goes in only when the value is non-empty and lacks a trailing
					// one.
					if (Path.Length > 0 && Path[Path.Length - 1] != ';')
						Path = Path + ";" + BinPath;
					else
						Path += BinPath;
					
					Console.WriteLine("Setting new system path to {0}", Path);
					// ExpandString keeps those preserved references expandable when Path is used.
					HLMpath.SetValue("Path", Path, Microsoft.Win32.RegistryValueKind.ExpandString);
				}
				else
				{
					Console.WriteLine("AddThisDirToPath is part of the installation script, and has done its duty.");
					Console.WriteLine("{0} may now be deleted.", Application.ExecutablePath);
				}
 

			}
			catch (System.Exception e)
			{
				Console.WriteLine("ERROR:");
				Console.WriteLine(e.Message);
				Console.WriteLine("Please press \"Enter\" to continue.");
				Console.ReadLine();
			}
        }
    }
}
