/*
 * Runs a node-webkit application as a child process and exchanges an HsbMap with it through JSON
 * files. The executable is looked up once, beside this assembly in a NodeWebkit subfolder. A
 * launch quotes the application folder and writes the input map to a JSON file in a temp
 * subfolder. It then starts the executable with the folder, input path and output path, waits for
 * it to exit, reads the output JSON only on exit code 0, and deletes both files.
 */
using lordaLio.Collections;
using lordaLio.Formatters;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace lordaLio.Tools
{
	/// <summary>
	/// Static class to help in the interoperation with node-webkit.
	/// </summary>
	[Versioning("Class used to interoperate with node-webkit",
				"1.0.0.0", Tested = true,
				Contact = "contact@mapsoftware.example",
				Url = "http://www.mapsoftware.example")]
	public static class NodeWebkit
	{
		#region Private
		static NodeWebkit()
		{
			nodeWebkitFolder = Path.Combine(Path.GetDirectoryName(typeof(NodeWebkit).Assembly.Location), "NodeWebkit");
			nodeWebkitFullPath = Path.Combine(nodeWebkitFolder, "nw.exe");
			nodeWebkitExists = File.Exists(nodeWebkitFullPath);
		}
		#endregion

		#region Forwarders
		#region LaunchWebKitApp
		/// <summary>
		/// <para>Launches a node-webkit application.</para>
		/// </summary>
		/// <param name="nodeWebkitApplicationFolder">The folder containing the html files.</param>
		/// <param name="mapIn">The parameters sent to the node-webkit application.</param>
		/// <returns>The parameters returned from the node-webkit application.</returns>
		public static HsbMap LaunchWebKitApp(string nodeWebkitApplicationFolder, HsbMap mapIn)
		{
			string[] _;
			HsbMap mapOut;
			// mapOut is null when the folder list is empty or the application exits with a nonzero
			// code. The exit code itself is dropped here.
			LaunchWebKitApp2(new string[] { nodeWebkitApplicationFolder }, mapIn, out _, out mapOut);
			return mapOut;
		}
		#endregion
		#endregion

		#region Implementation
		private static string nodeWebkitFolder;

		private static string NodeWebkitFolder { get { return nodeWebkitFolder; } }

		private static string nodeWebkitFullPath;
		private static string NodeWebkitFullPath { get { return nodeWebkitFullPath; } }

		private static bool nodeWebkitExists;
		private static bool NodeWebkitExists { get { return nodeWebkitExists; } }


		private static int LaunchWebKitApp2(string[] arIn, HsbMap mapIn, out string[] arOut, out HsbMap mapOut)
		{
			arOut = null;
			mapOut = null;
			if (arIn == null || arIn.Count() == 0)
				return 1;

			//first
			string htmlApplicationFolderPath = arIn[0];
			// A missing folder throws DirectoryNotFoundException instead of returning a code.
			if (!Directory.Exists(htmlApplicationFolderPath))
				throw new DirectoryNotFoundException("The directory: " + htmlApplicationFolderPath + " does not exist. Can't launch webkit application.");
			htmlApplicationFolderPath = htmlApplicationFolderPath.Replace("\"", "");
			// In Windows argument parsing, a backslash before a closing quote would escape that
			// quote, so trailing backslashes are doubled. For example, C:\app\ becomes C:\app\\,
			// and then "C:\app\\" after quoting.
			htmlApplicationFolderPath = htmlApplicationFolderPath + new string('\\', htmlApplicationFolderPath.Length - htmlApplicationFolderPath.TrimEnd('\\').Length);
			htmlApplicationFolderPath = "\"" + htmlApplicationFolderPath + "\"";
			arIn[0] = htmlApplicationFolderPath;

			return LaunchWebKitApp3(arIn[0], mapIn, out mapOut);
		}
		private static int LaunchWebKitApp3(string htmlApplicationFolderPath, HsbMap mapIn, out HsbMap output)
		{
			output = null;

			// A missing executable ends the launch with an ApplicationException before any file is
			// written.
			if (!NodeWebkitExists)
			{
				try
				{
					var myLocation = typeof(HsbMap).Assembly.Location;

					throw new ApplicationException("Could not find node-webkit executable.\nPossible cause: Make sure belveTra.dll that is used is placed in NetAC. Current location: " + myLocation + "\nThe version of belveTra.dll should be 1.9.9.73 or higher.");
				}
				catch (Exception)
				{
					throw new ApplicationException("Could not find node-webkit executable.\nPossible cause: Make sure belveTra.dll that is used is placed in NetAC.");
				}
			}

			string tempFolder = Path.Combine(Path.GetTempPath(), "__nw__");
			if (!Directory.Exists(tempFolder))
				Directory.CreateDirectory(tempFolder);
			string inputJsonFile = Path.Combine(tempFolder, "hsb_nw_input.json");

			// Checked after the temp folder is created, so a null map still leaves that folder
			// behind.
			if (mapIn == null)
				throw new NullReferenceException("Map in argument cannot be null. Cannot launch node-webkit application.");
			mapIn.WriteToFile(inputJsonFile, FormatterEngineType.JSON);

			var inputArgument = "\"" + inputJsonFile + "\"";

			string outputJsonFile = Path.Combine(tempFolder, "hsb_nw_output.json");
			var outputArgument = "\"" + outputJsonFile + "\"";
			// SpawnMapIO joins its arguments with spaces, so each path is quoted here to survive
			// spaces in folder names.
			int result = SpawnMapIO(NodeWebkitFullPath, htmlApplicationFolderPath, inputArgument, outputArgument);

			if (ValidReturnCode(result))
				output = new HsbMap(outputJsonFile, FormatterEngineType.JSON);
			else
				output = null;


			// Not reached if reading the output throws, in which case the temporary files remain.
			DeleteFiles(inputJsonFile, outputJsonFile);
			return result;
		}
		private static void DeleteFiles(string inputJsonFile, string outputJsonFile)
		{
			try
			{
				if (File.Exists(inputJsonFile))
					File.Delete(inputJsonFile);
				if (File.Exists(outputJsonFile))
					File.Delete(outputJsonFile);
			}
			catch (Exception e)
			{
				// Cleanup failures are only printed to the console and never stop the exit code
				// from being returned.
				Console.WriteLine("Error deleting temporal files." + e.ToString());
			}
		}
		/// <summary>
		/// The only valid exit code is 0.
		/// </summary>
		private static bool ValidReturnCode(int returnCode)
		{
			return returnCode == 0;
		}
		private static int SpawnMapIO(string pathToExecutable, params string[] arguments)
		{
			ProcessStartInfo processStartInfo = new ProcessStartInfo();
			processStartInfo.CreateNoWindow = true;
			processStartInfo.RedirectStandardOutput = true;
			processStartInfo.RedirectStandardInput = true;
			processStartInfo.UseShellExecute = false;
			processStartInfo.Arguments = String.Join(" ", arguments);
			processStartInfo.FileName = pathToExecutable;

			Process process = new Process { StartInfo = processStartInfo };
			var outputWriter = new StringBuilder();
			process.Start();
			// Reading the redirected output asynchronously keeps the child from blocking on a full
			// output pipe while WaitForExit waits.
			process.BeginOutputReadLine();

			// Blocks with no timeout until the application closes.
			process.WaitForExit();
			process.CancelOutputRead();

			return process.ExitCode;
		}
		#endregion
	}
}
