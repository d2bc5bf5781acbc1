/*
 * Reads small packages through Cuix.Read and checks how the reader fills the model. The tests
 * cover generated command names, case-insensitive merging and lookups, toolbar and menu structure,
 * the split between main and shortcut menus, and accelerators. Several tests then write the model
 * with Cuix.ToCfg and check sections, so the reader's rules are pinned together with how the
 * writer renders them.
 */
namespace CuixConverter.Tests
{
    using System.Linq;

    using NCCustomizer.Core.Models.Menus;
    using NCCustomizer.Core.Models.Toolbars;

    using Xunit;

    /// <summary>
    /// The rules by which the reader fills the model, seen in the model or in the .cfg written
    /// from it.
    /// </summary>
    public class CuixFileReaderTests
    {
        [Fact]
        public void MacroCommandsGetAGeneratedNameAndKeepTheirText()
        {
            // The first three commands contain ';', '^' or '$', and the last contains none of
            // these.
            var file = Cuix.Read("MenuGroup.cui", @"<MenuGroup>
<MenuMacro UID=""ID_Semi""><Macro type=""T""><Command>_line;</Command></Macro></MenuMacro>
<MenuMacro UID=""ID_Caret""><Macro type=""T""><Command>^C</Command></Macro></MenuMacro>
<MenuMacro UID=""ID_Dollar""><Macro type=""T""><Command>$M=x</Command></Macro></MenuMacro>
<MenuMacro UID=""ID_Plain""><Macro type=""T""><Command>line</Command></Macro></MenuMacro>
</MenuGroup>");

            // Commands holding one of those characters get "MENUMACRO_" before their UID, while
            // the plain command keeps its UID.
            Assert.Equal(new[] { "MENUMACRO_ID_Semi", "MENUMACRO_ID_Caret", "MENUMACRO_ID_Dollar", "ID_Plain" }, file.Tools.Select(x => x.Intername));
            // The Keyword keeps the raw macro text for the generated names and is empty for the
            // plain command.
            Assert.Equal(new[] { "_line;", "^C", "$M=x", "" }, file.Tools.Cast<NCCustomizer.Core.Models.Tools.Command>().Select(x => x.Keyword));
        }

        [Fact]
        public void CategoriesMergeIgnoringCase()
        {
            var file = Cuix.Read("MenuGroup.cui", Cuix.Tools);

            // "Draw" and "DRAW" form one category that keeps the first-seen spelling, so Copy's
            // "Edit" is the second category.
            Assert.Equal(new[] { "Draw", "Edit" }, file.Categories.Select(x => x.Uid));
            // The merged category lists its commands in reading order.
            Assert.Equal(new[] { "ID_Line", "ID_Circle" }, file.Categories[0].Commands.Select(x => x.Uid));
        }

        [Fact]
        public void ButtonsAndMenuItemsTakeTheCommandInternameByUidIgnoringCase()
        {
            var file = Cuix.Read("MenuGroup.cui", Cuix.Tools, "ToolbarRoot.cui", Cuix.Toolbars, "PopMenuRoot.cui", Cuix.Menus);

            // ToDictionary throws on a repeated UID, so button UIDs must be unique across all
            // toolbars.
            var buttons = file.Toolbars.SelectMany(x => x.Items).OfType<ToolbarButton>().ToDictionary(x => x.Uid);
            // "id_line" finds ID_Line despite the case and takes its generated intername rather
            // than the UID.
            Assert.Equal("MENUMACRO_ID_Line", buttons["TBB_Line"].Intername);
            Assert.Equal("ID_Copy", buttons["TBB_Copy"].Intername);
            // An unknown command id leaves an empty intername rather than null or the raw id.
            Assert.Equal(string.Empty, buttons["TBB_Circle"].Intername);
            Assert.Equal("MENUMACRO_ID_Line", ((MenuItem)file.MainMenus[0].Items[0]).Intername);
        }

        [Fact]
        public void ToolbarsKeepSeparatorsVisibilityAndDockPosition()
        {
            var file = Cuix.Read("ToolbarRoot.cui", Cuix.Toolbars);

            var draw = file.Toolbars[0];
            Assert.Equal(new[] { "TBB_Line", "TBB_Sep", "TBF_Edit" }, draw.Items.Select(x => x.Uid));
            Assert.True(((ToolbarButton)draw.Items[1]).IsSeparator);
            // The flyout's lower-case target "tb_edit" resolves to the toolbar UID TB_Edit.
            Assert.Equal("TB_Edit", ((ToolbarFlyout)draw.Items[2]).ToolbarReference);
            // "show" gives true, while "hide" and a missing attribute both give false.
            Assert.Equal(new[] { true, false, false }, file.Toolbars.Select(x => x.IsVisible));
            // "floating" and a missing orientation both map to Float.
            Assert.Equal(new[] { Toolbar.ToolbarPosition.Left, Toolbar.ToolbarPosition.Float, Toolbar.ToolbarPosition.Float }, file.Toolbars.Select(x => x.Position));
            var cfg = Cuix.ToCfg(file);
            // Skip(3) passes over the DockPosition, Row and Pos lines (see ProgramTests) and
            // leaves only the visibility flag.
            Assert.Equal(new[] { "InitialVisible=f0" }, Cuix.Section(cfg, @"[\ToolbarsPos\TB_Edit]").Skip(3));
            Assert.Contains(@"[\Toolbars\TB_Draw\sep0]", cfg);
        }

        [Fact]
        public void AFlyoutInlinesItsToolbarsItemsMarkingFirstAndLast()
        {
            // Without MenuGroup.cui the TBB_Copy lookup would fail, so Tools is read here too.
            var cfg = Cuix.ToCfg(Cuix.Read("MenuGroup.cui", Cuix.Tools, "ToolbarRoot.cui", Cuix.Toolbars));

            // The flyout is replaced by TB_Edit's own items under TB_Draw. The first item is
            // marked FlyOutStart=f1 and the last f0.
            Assert.Equal(new[] { "Intername=sID_Copy", "FlyOutStart=f1" }, Cuix.Section(cfg, @"[\Toolbars\TB_Draw\TBB_Copy]"));
            // TBB_Circle's empty intername gives no Intername line at all.
            Assert.Equal(new[] { "FlyOutStart=f0" }, Cuix.Section(cfg, @"[\Toolbars\TB_Draw\TBB_Circle]"));
            Assert.DoesNotContain(@"[\Toolbars\TB_Draw\TBF_Edit]", cfg);
        }

        [Fact]
        public void PopAliasesFromZeroAndFiveHundredToNineHundredNinetyNineAreShortcutMenus()
        {
            // The aliases test the edges of the rule: 0, 500 and 999 fall inside, while 1, 499 and
            // 1000 fall outside. Non-numeric POPX and CUSTOM stay main menus.
            var aliases = new[] { "POP0", "POP1", "POP499", "POP500", "POP999", "POP1000", "POPX", "CUSTOM" };
            var menus = string.Concat(aliases.Select(x => "<PopMenu UID=\"" + x + "\"><Alias>" + x + "</Alias><Name>" + x + "</Name></PopMenu>"));

            // The menu "Both" has one alias outside the ranges and one inside, and it is filed as
            // a shortcut menu.
            var file = Cuix.Read("PopMenuRoot.cui", "<PopMenuRoot>" + menus + "<PopMenu UID=\"Both\"><Alias>POP2</Alias><Alias>POP501</Alias><Name>b</Name></PopMenu></PopMenuRoot>");

            Assert.Equal(new[] { "POP0", "POP500", "POP999", "Both" }, file.PopupMenus.Select(x => x.Uid));
            Assert.Equal(new[] { "POP1", "POP499", "POP1000", "POPX", "CUSTOM" }, file.MainMenus.Select(x => x.Uid));
            var cfg = Cuix.ToCfg(file);
            // A shortcut menu is written under RBMenus and not under Menu.
            Assert.Contains(@"[\RBMenus\POP999]", cfg);
            Assert.DoesNotContain(@"[\Menu\POP999]", cfg);
        }

        [Fact]
        public void MenusTakeTheNameAfterTheLastParenthesisAndNestSubmenus()
        {
            var file = Cuix.Read("MenuGroup.cui", Cuix.Tools, "PopMenuRoot.cui", Cuix.Menus);

            // "(x)&amp;Draw" becomes "&Draw" after XML decoding and cutting at the last
            // parenthesis. "Shapes" has no parenthesis and stays whole.
            Assert.Equal(new[] { "&Draw", "Shapes" }, file.MainMenus.Select(x => x.DisplayName));
            // MN_Sub is reached only through MR_Sub, so it is not top level.
            Assert.Equal(new[] { true, false }, file.MainMenus.Select(x => x.IsTopLevel));
            // Takes the lines from the MN_Draw header up to the first empty line, so headers, keys
            // and the nested submenu all appear in order.
            var lines = Cuix.ToCfg(file).Split('\n').Select(x => x.TrimEnd('\r')).SkipWhile(x => x != @"[\Menu\MN_Draw]").TakeWhile(x => x.Length > 0);
            // "(a)Line" becomes "Line", the separator is written as sep0, and MN_Sub's section
            // path sits under its parent MN_Draw.
            Assert.Equal(
                new[] { @"[\Menu\MN_Draw]", "Name=s&Draw", @"[\Menu\MN_Draw\MI_Line]", "Name=sLine", "Intername=sMENUMACRO_ID_Line", @"[\Menu\MN_Draw\sep0]", @"[\Menu\MN_Draw\MN_Sub]", "Name=sShapes", @"[\Menu\MN_Draw\MN_Sub\MI_Circle]", "Name=sCircle", "Intername=sID_Circle" },
                lines);
        }

        [Fact]
        public void AcceleratorsResolveTheirCommandAndMergePerInternameInFirstSeenOrder()
        {
            var cfg = Cuix.ToCfg(Cuix.Read("MenuGroup.cui", Cuix.Tools, "AcceleratorRoot.cui", Cuix.Accelerators));

            // Both ID_Line keys join under the generated intername in first-seen order. The
            // virtual key uses VirtualChar F2. ID_Gone has no command, so its raw id is kept.
            Assert.Equal(new[] { "MENUMACRO_ID_Line=sCONTROL+L,SHIFT+F2", "ID_Copy=sCONTROL+C", "ID_Gone=sALT+Q" }, Cuix.Section(cfg, @"[\Accelerators]"));
        }
    }
}
