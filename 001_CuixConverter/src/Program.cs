using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NCCustomizer.Core.Models;
using NCCustomizer.Core.Services;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace CuixConverter
{
    class Program
    {
        public static void Main(string[] args)
        {
            // The logger is built before anything else so that the banner, the conversion and
            // every catch block can write to the log file.
            var logger = MakeLogger();
            var assembly = typeof(Program).Assembly;
            var productName = (assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), true).FirstOrDefault() as AssemblyTitleAttribute).Title;
            var companyName = (assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true).FirstOrDefault() as AssemblyCompanyAttribute).Company;
            var productDescription = (assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), true).FirstOrDefault() as AssemblyDescriptionAttribute).Description;
            var copyright = (assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true).FirstOrDefault() as AssemblyCopyrightAttribute).Copyright;
            Console.WriteLine("{0} (R) {1}", companyName, productDescription);
            Console.WriteLine("{0}", copyright);
            logger.Info("{0}\n", productName);

            try
            {
                // Check args
                if (args == null || args.Length < 1)
                {
                    // An empty argument array is also reported this way so that it reaches the
                    // usage message. ArgumentNullException derives from ArgumentException, so its
                    // catch must stay above the ArgumentException one or the usage text would
                    // never show.
                    throw new ArgumentNullException("args");
                }
                var inputFilename = args[0];
                if (!File.Exists(inputFilename))
                {
                    throw new FileNotFoundException("File not found", inputFilename);
                }
                var extension = Path.GetExtension(inputFilename);
                // The check ignores case, so "Menu.CUIX" passes, while a name with no extension
                // gives an empty string and is rejected.
                if (string.IsNullOrEmpty(extension) || !extension.Equals(".cuix", StringComparison.OrdinalIgnoreCase))
                {
                    // The file name is passed as the message, so the catch below can print it
                    // through ex.Message.
                    throw new ArgumentException(inputFilename);
                }
                // The suffix is appended rather than replacing the extension, so "menu.cuix"
                // becomes "menu.cuix.cfg".
                var outputFilename = inputFilename + ".cfg";
                ICustomizationFileReader reader = new CuixFileReader(logger);
                var customizationFile = reader.ReadFile(inputFilename);
                ICustomizationFileWriter writer = new CfgFileWriter(logger);
                // The writer receives the in-memory model produced by the reader, so no
                // intermediate file is involved.
                writer.WriteFile(outputFilename, customizationFile);
                Console.WriteLine("Done: {0}", outputFilename);
                logger.Info("Done: {0}", outputFilename);
            }
            catch (ArgumentNullException)
            {
                Console.WriteLine();
                Console.WriteLine("Usage: CuixConverter <filename>");
                logger.Fatal("Missing arguments");
            }
            catch (FileNotFoundException ex)
            {
                Console.WriteLine();
                Console.WriteLine("Fatal error: cannot open input file '{0}'", ex.FileName);
                logger.Fatal("Cannot open input file '{0}'", ex.FileName);
            }
            catch (ArgumentException ex)
            {
                Console.WriteLine();
                Console.WriteLine("Fatal error: unrecognized input file type '{0}'", ex.Message);
                logger.Fatal("Unrecognized input file type '{0}'", ex.Message);
            }
            catch (Exception ex)
            {
                PrintException(ex);
                logger.Fatal(ex);
            }
        }

        private static ILogger MakeLogger()
        {
            // Step 1: Create configuration object 
            var config = new LoggingConfiguration();

            // Step 2: Create targets
            var now = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");

            // The timestamp goes down to the second, so a run normally gets its own log file in
            // the application's base directory.
            var dbgFileTarget = new FileTarget()
            {
                FileName = "${basedir}/CuixConverter_" + now + ".txt",
            };
            config.AddTarget("file", dbgFileTarget);

            // Step 3: Define rules
            var ruleForFile = new LoggingRule("*", LogLevel.Trace, dbgFileTarget);
            // The rule matches every logger name at Trace and above, so all messages reach the
            // file.
            config.LoggingRules.Add(ruleForFile);

            // Step 4: Activate the configuration
            LogManager.Configuration = config;

            // The logger is fetched after the configuration is assigned, so it writes to the file
            // target defined above.
            var logger = LogManager.GetLogger("CuixConverter");
            return logger;
        }

        private static void PrintException(Exception ex)
        {
            // The loop walks the InnerException chain, printing each exception's message and then
            // its non-empty stack trace lines, and stops once it passes the innermost exception.
            while (true)
            {
                if (ex == null)
                {
                    return;
                }
                Console.WriteLine(ex.Message);
                var stackTrace = ex.StackTrace;
                var parts = stackTrace.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                foreach(var line in parts)
                {
                    Console.WriteLine(line);
                }
                ex = ex.InnerException;
            }
        }

    }
}
