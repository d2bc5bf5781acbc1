/*
 * Runs Program.Main end to end with the console captured. The tests check the banner, the "Done:"
 * line, the .cfg written with ".cfg" appended to the input's full name, and the log file. They
 * also check the messages for no argument, a missing file, a file that is not .cuix and a .cuix
 * that is not a zip. Run swaps Console.Out for a StringWriter and restores it in finally, so a
 * throwing Main still leaves the console as it was.
 */
namespace CuixConverter.Tests
{
    using System;
    using System.IO;
    using System.Linq;

    using NLog;

    using Xunit;

    /// <summary>
    /// Runs the program's Main as a user would. These tests redirect the console, so they stay in
    /// this one class, which xunit does not run in parallel with itself.
    /// </summary>
    public class ProgramTests
    {
        private static string Run(params string[] args)
        {
            var output = new StringWriter();
            // The original writer is saved so the finally block can restore it for later tests.
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Program.Main(args);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void ConvertsAFullPackageBesideItAndLogsTheRun()
        {
            var input = Cuix.WriteFull();

            var output = Run(input);

            Assert.StartsWith("NCCustomizer (R) CUIX to CFG converter" + Environment.NewLine + "Copyright (c) NCCustomizer", output);
            // The output path is the input path with ".cfg" appended, so test.cuix becomes
            // test.cuix.cfg.
            Assert.Contains("Done: " + input + ".cfg", output);
            var cfg = File.ReadAllText(input + ".cfg");
            Assert.Contains("Version=i0", Cuix.Section(cfg, @"[\CFGHeader]"));
            // The [\Menu] header itself holds only the user image file, and the menus follow as
            // subsections.
            Assert.Equal(new[] { "UserImages=sUserimages.bmp" }, Cuix.Section(cfg, @"[\Menu]"));
            Assert.Equal(new[] { "Name=sCircle", "Intername=sID_Circle" }, Cuix.Section(cfg, @"[\Menu\MN_Draw\MN_Sub\MI_Circle]"));
            // The shortcut menu's items sit under a top-level [\MN_Ctx] path, while its display
            // name sits under [\RBMenus\MN_Ctx].
            Assert.Equal(new[] { "Name=sCopy", "Intername=sID_Copy" }, Cuix.Section(cfg, @"[\MN_Ctx\MI_Copy]"));
            Assert.Equal(new[] { "DisplayName=sContext" }, Cuix.Section(cfg, @"[\RBMenus\MN_Ctx]"));
            Assert.Equal(new[] { "Intername=sMENUMACRO_ID_Line" }, Cuix.Section(cfg, @"[\Toolbars\TB_Draw\TBB_Line]"));
            Assert.Equal(new[] { "DockPosition=sLeft", "Row=i0", "Pos=i0", "InitialVisible=f1" }, Cuix.Section(cfg, @"[\ToolbarsPos\TB_Draw]"));
            // The section is named by the UID ID_Line, while Intername holds the generated name.
            // Commands read from a package write IsUserCommand=f1.
            Assert.Equal(
                new[] { "Weight=i30", "CmdType=i1", "Intername=sMENUMACRO_ID_Line", "DispName=sLine", "TooltipText=sDraws lines", "Icon=sRCDATA_LINE", "Keyword=s^C^C_line", "IsUserCommand=f1" },
                Cuix.Section(cfg, @"[\ConfigMan\Commands\ID_Line]"));
            Assert.Equal(new[] { "DispName=sEdit" }, Cuix.Section(cfg, @"[\ConfigMan\Categories\Edit]"));
            Assert.Equal(new[] { "ID_Copy" }, Cuix.Section(cfg, @"[\ConfigMan\Categories\Edit\Internames]"));
            Assert.Contains("ID_Copy=sCONTROL+C", Cuix.Section(cfg, @"[\Accelerators]"));
            // Flushing makes the logger write its pending entries to disk before the log files are
            // read.
            LogManager.Flush();
            // Any CuixConverter_*.txt log in the test output folder that contains this run's
            // unique path passes, so logs left by earlier runs do no harm.
            Assert.Contains(
                Directory.GetFiles(AppContext.BaseDirectory, "CuixConverter_*.txt"),
                x => File.ReadAllText(x).Contains("Done: " + input + ".cfg"));
        }

        [Fact]
        public void PrintsUsageWithoutAnArgument()
        {
            // With no argument, the usage line comes after a blank line and ends the output.
            Assert.EndsWith(Environment.NewLine + Environment.NewLine + "Usage: CuixConverter <filename>" + Environment.NewLine, Run());
        }

        [Fact]
        public void PrintsAnErrorForAMissingFile()
        {
            // The folder exists but the file does not, so the failure is in opening the input.
            var input = Path.Combine(Cuix.NewFolder(), "missing.cuix");

            Assert.Contains("Fatal error: cannot open input file '" + input + "'", Run(input));
        }

        [Fact]
        public void PrintsAnErrorForAFileThatIsNotCuix()
        {
            var input = Path.Combine(Cuix.NewFolder(), "menu.txt");
            File.WriteAllText(input, "text");

            Assert.Contains("Fatal error: unrecognized input file type '" + input + "'", Run(input));
            // The file type is rejected before any output file is written.
            Assert.False(File.Exists(input + ".cfg"));
        }

        [Fact]
        public void PrintsTheNestedExceptionsForAFileThatIsNotAZip()
        {
            // The .cuix extension passes the type check, so the failure comes from the zip reader.
            var input = Path.Combine(Cuix.NewFolder(), "broken.cuix");
            File.WriteAllText(input, "not a zip");

            var output = Run(input);

            // The output carries the inner exception messages and the stack frame of
            // CuixFileReader.ReadFile, not just the outer message.
            Assert.Contains("Cannot read that as a ZipFile", output);
            Assert.Contains("Bad signature", output);
            Assert.Contains("at NCCustomizer.Core.Services.CuixFileReader.ReadFile", output);
            Assert.DoesNotContain("Done:", output);
        }

        [Fact]
        public void ConvertsAPackageWithOnlyTheCommands()
        {
            var input = Cuix.Write("MenuGroup.cui", Cuix.Tools);

            var output = Run(input);

            Assert.Contains("Done: " + input + ".cfg", output);
            var lines = File.ReadAllLines(input + ".cfg");
            Assert.Contains(@"[\ConfigMan\Commands\ID_Copy]", lines);
            Assert.Contains(@"[\ConfigMan\Categories\Draw]", lines);
            Assert.DoesNotContain(lines, x => x.StartsWith(@"[\Menu") || x.StartsWith(@"[\RBMenus") || x.StartsWith(@"[\Toolbars") || x.StartsWith(@"[\Accelerators"));
        }
    }
}
