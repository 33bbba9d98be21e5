/*
 * Runs a one-shot connection check against the server at the first command-line argument, or at
 * serverUrl when none is given, then saves all printed text to a timestamped log file and waits
 * for a key. WriteOut both prints each message and appends it to the static output buffer that the
 * log file receives.
 */
using System;

namespace ConsoleTest
{
    class Program
    {
        const string serverUrl = @"https://api.example:9443/Service";
        static string output;

        static void Main(string[] args)
        {
            try
            {
                Test(args.Length > 0 ? args[0] : serverUrl);
                WriteOut("Connection test success.");
            }
            catch (Exception ex)
            {
                WriteOut(ex.ToString());
            }

            try
            {
                // Hyphens separate the time parts because colons are not allowed in Windows file
                // names; the relative name puts the file in the working directory.
                string filename = "Log " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".txt";
                System.IO.File.WriteAllText(filename, output);
                Console.WriteLine("\nSave log to:");
                Console.WriteLine(filename);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            Console.WriteLine("\nPress any key to exit...");
            Console.ReadKey();
        }

        static void WriteOut(string log)
        {
            Console.WriteLine(log);
            // output starts as null, which string concatenation treats as empty, so the saved log
            // begins with a newline.
            output = output + Environment.NewLine + log;
        }

        static void Test(string url)
        {
            WebApiLib.GetVersionInfo ver;
            var ret = new WebApiLib.WebApi(url).GetVersionInfo(out ver);
            if (ret.Success)
            {
                WriteOut("Server verson=" + ver.data.version);
            }
            else
            {
                WriteOut(string.Format("Error({0}): {1}", ret.RetCode, ret.RetMsg));
            }
        }
    }
}
