/*
 * Holds the fixture data and helpers that the test classes share. There are four XML parts of a
 * small package, a writer that zips name and XML pairs into a fresh .cuix, and wrappers that run
 * the reader or the writer. Read goes through Write and then the reader. ToCfg writes a model to a
 * fresh .cfg and returns its text, and Section slices that text by header. Each NewFolder call
 * makes a new GUID-named folder, so no two packages or outputs share a path.
 */
namespace CuixConverter.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.IO.Compression;

    using NCCustomizer.Core.Models;
    using NCCustomizer.Core.Services;

    using NLog;

    /// <summary>
    /// Builds small .cuix packages in a temporary folder and runs the reader and writer on them.
    /// </summary>
    internal static class Cuix
    {
        /// <summary>
        /// Circle's type "DRAW" differs only in case from Line's "Draw", which lets the reader
        /// tests check that categories merge. Line's command starts with "^", while Circle's and
        /// Copy's do not.
        /// </summary>
        public const string Tools = @"<MenuGroup><MacroGroup>
<MenuMacro UID=""ID_Line""><Macro type=""Draw""><Name>Line</Name><Command>^C^C_line</Command><HelpString>Draws lines</HelpString><SmallImage Name=""RCDATA_LINE""/></Macro></MenuMacro>
<MenuMacro UID=""ID_Circle""><Macro type=""DRAW""><Name>Circle</Name><Command>circle</Command></Macro></MenuMacro>
<MenuMacro UID=""ID_Copy""><Macro type=""Edit""><Name>Copy</Name><Command>copy</Command></Macro></MenuMacro>
</MacroGroup></MenuGroup>";

        /// <summary>
        /// The references are in mixed case to exercise case-insensitive lookup. TBB_Line points at
        /// "id_line" and the flyout at "tb_edit". TBB_Circle points at ID_Missing, which Tools
        /// lacks. TB_Plain has no orientation or visibility attributes.
        /// </summary>
        public const string Toolbars = @"<ToolbarRoot>
<Toolbar UID=""TB_Draw"" ToolbarOrient=""left"" ToolbarVisible=""show""><Alias>TB_DRAW</Alias><Name>Draw</Name>
 <ToolbarButton UID=""TBB_Line"" IsSeparator=""false""><Name>Line</Name><MenuItem><MacroRef MenuMacroID=""id_line""/></MenuItem></ToolbarButton>
 <ToolbarButton UID=""TBB_Sep"" IsSeparator=""true""/>
 <ToolbarFlyout UID=""TBF_Edit"" pTargetAlias=""tb_edit""><FlyoutName>Edit</FlyoutName></ToolbarFlyout>
</Toolbar>
<Toolbar UID=""TB_Edit"" ToolbarOrient=""floating"" ToolbarVisible=""hide""><Alias>TB_EDIT</Alias><Name>Edit</Name>
 <ToolbarButton UID=""TBB_Copy"" IsSeparator=""false""><MenuItem><MacroRef MenuMacroID=""ID_Copy""/></MenuItem></ToolbarButton>
 <ToolbarButton UID=""TBB_Circle"" IsSeparator=""false""><MenuItem><MacroRef MenuMacroID=""ID_Missing""/></MenuItem></ToolbarButton>
</Toolbar>
<Toolbar UID=""TB_Plain""><Alias>TB_PLAIN</Alias><Name>Plain</Name></Toolbar>
</ToolbarRoot>";

        /// <summary>
        /// "(x)&amp;amp;Draw" checks that the reader keeps the text after the last parenthesis.
        /// MR_Sub nests MN_Sub under MN_Draw. The alias POP500 files MN_Ctx under the shortcut
        /// menus.
        /// </summary>
        public const string Menus = @"<PopMenuRoot>
<PopMenu UID=""MN_Draw""><Alias>POP1</Alias><Name>(x)&amp;Draw</Name>
 <PopMenuItem UID=""MI_Line"" IsSeparator=""false""><NameRef>(a)Line</NameRef><MenuItem><MacroRef MenuMacroID=""ID_LINE""/></MenuItem></PopMenuItem>
 <PopMenuItem UID=""MI_Sep"" IsSeparator=""true""/>
 <PopMenuRef UID=""MR_Sub"" pUID=""MN_Sub""/>
</PopMenu>
<PopMenu UID=""MN_Sub""><Name>Shapes</Name>
 <PopMenuItem UID=""MI_Circle"" IsSeparator=""false""><NameRef>Circle</NameRef><MenuItem><MacroRef MenuMacroID=""ID_Circle""/></MenuItem></PopMenuItem>
</PopMenu>
<PopMenu UID=""MN_Ctx""><Alias>POP500</Alias><Name>Context</Name>
 <PopMenuItem UID=""MI_Copy"" IsSeparator=""false""><NameRef>Copy</NameRef><MenuItem><MacroRef MenuMacroID=""ID_Copy""/></MenuItem></PopMenuItem>
</PopMenu>
</PopMenuRoot>";

        /// <summary>
        /// AC_1 and AC_3 both target ID_Line so that they merge into one entry. AC_2 uses a
        /// lower-case id. AC_3 is virtual, so F2 is used rather than X. AC_4 targets ID_Gone, which
        /// Tools does not define.
        /// </summary>
        public const string Accelerators = @"<AcceleratorRoot>
<MenuAccelerator UID=""AC_1""><Accelerator><KeyCombo accKeys=""CONTROL"" bUseVirtual=""false"" AccelChar=""L""/><MenuItem><MacroRef MenuMacroID=""ID_Line""/></MenuItem></Accelerator></MenuAccelerator>
<MenuAccelerator UID=""AC_2""><Accelerator><KeyCombo accKeys=""CONTROL"" bUseVirtual=""false"" AccelChar=""C""/><MenuItem><MacroRef MenuMacroID=""id_copy""/></MenuItem></Accelerator></MenuAccelerator>
<MenuAccelerator UID=""AC_3""><Accelerator><KeyCombo accKeys=""SHIFT"" bUseVirtual=""true"" VirtualChar=""F2"" AccelChar=""X""/><MenuItem><MacroRef MenuMacroID=""ID_Line""/></MenuItem></Accelerator></MenuAccelerator>
<MenuAccelerator UID=""AC_4""><Accelerator><KeyCombo accKeys=""ALT"" bUseVirtual=""false"" AccelChar=""Q""/><MenuItem><MacroRef MenuMacroID=""ID_Gone""/></MenuItem></Accelerator></MenuAccelerator>
</AcceleratorRoot>";

        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call yields a fresh
            // folder name under the shared cuixtests folder.
            var folder = Path.Combine(Path.GetTempPath(), "cuixtests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes a package holding the given parts, pairs of entry name and XML.
        /// </summary>
        public static string Write(params string[] parts)
        {
            var fileName = Path.Combine(NewFolder(), "test.cuix");
            using (var zip = ZipFile.Open(fileName, ZipArchiveMode.Create))
            {
                // The parts must come in pairs: for each even i, the loop reads the entry name at
                // i and its XML at i + 1.
                for (var i = 0; i < parts.Length; i += 2)
                {
                    // Disposing the writer flushes and closes this entry before the next one is
                    // created, because an archive in Create mode allows only one open entry at a
                    // time.
                    using (var writer = new StreamWriter(zip.CreateEntry(parts[i]).Open()))
                    {
                        writer.Write(parts[i + 1]);
                    }
                }
            }
            // The archive has been disposed by this point, so the central directory is on disk
            // before the reader opens the file.
            return fileName;
        }

        public static string WriteFull()
        {
            return Write("MenuGroup.cui", Tools, "ToolbarRoot.cui", Toolbars, "PopMenuRoot.cui", Menus, "AcceleratorRoot.cui", Accelerators);
        }

        public static CustomizationFile Read(params string[] parts)
        {
            // The null logger discards all reader messages.
            return new CuixFileReader(LogManager.CreateNullLogger()).ReadFile(Write(parts));
        }

        public static string ToCfg(CustomizationFile file)
        {
            var fileName = Path.Combine(NewFolder(), "test.cfg");
            new CfgFileWriter(LogManager.CreateNullLogger()).WriteFile(fileName, file);
            return File.ReadAllText(fileName);
        }

        /// <summary>
        /// The non-blank lines under a section header, up to the next header.
        /// </summary>
        public static string[] Section(string cfg, string header)
        {
            // Splitting on '\n' and trimming '\r' handles both line endings. SkipWhile and Skip(1)
            // drop everything up to and including the first exact match of the header. TakeWhile
            // stops at the next line starting with '['. For example, "[A]\nk=i1\n\n[B]" with
            // header "[A]" gives {"k=i1"}. A missing header gives an empty array.
            return cfg.Split('\n').Select(x => x.TrimEnd('\r')).SkipWhile(x => x != header).Skip(1)
                .TakeWhile(x => !x.StartsWith("[")).Where(x => x.Length > 0).ToArray();
        }
    }
}
