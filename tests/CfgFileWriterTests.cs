/*
 * Builds customization models in code, writes each with Cuix.ToCfg and checks single sections of
 * the text with Cuix.Section. Each assertion therefore pins the exact ordered key lines under one
 * bracketed header. Three tests cover statusbar, tool, menu, rollover and object-action sections,
 * when a menu item's name is left out, and how a command's weights and bitmap id are written.
 */
namespace CuixConverter.Tests
{
    using NCCustomizer.Core.Models;
    using NCCustomizer.Core.Models.Menus;
    using NCCustomizer.Core.Models.ObjectActions;
    using NCCustomizer.Core.Models.QuickObjects;
    using NCCustomizer.Core.Models.Statusbar;
    using NCCustomizer.Core.Models.Tools;

    using Xunit;

    /// <summary>
    /// The library's own call: a model built in code, written by CfgFileWriter.
    /// </summary>
    public class CfgFileWriterTests
    {
        [Fact]
        public void WritesAModelBuiltInCode()
        {
            var file = new CustomizationFile();
            // Each value is written with a one-letter prefix, so Style = 2 becomes Style=i2 and
            // RSide = true becomes RSide=f1.
            file.StatusbarItems.Add(new StatusbarItem("SB_Item") { Intername = "ID_Snap", Style = 2 });
            file.StatusbarItems.Add(new StatusbarItem("SB_Sep") { IsSeparator = true });
            file.StatusbarItems.Add(new StatusbarControl("SB_Ctrl") { Id = 5, ClassName = "Edit", RSide = true });
            file.Tools.Add(new Control("CT_Layer") { Intername = "LayerCombo", Width = 120 });
            var menu = new Menu("MN_File") { IsTopLevel = true, DisplayName = "File" };
            menu.Items.Add(new CustomMenuItem("MI_Recent") { DisplayName = "Recent", CustomId = 7 });
            file.MainMenus.Add(menu);
            var line = new QuickObject("Q1") { ClassName = "Line" };
            line.Categories.Add(new QuickObjectPropertyCategory("General"));
            line.Categories[0].Properties.Add(new QuickObjectProperty("P1") { Name = "Layer", IsChecked = true });
            line.Categories[0].Properties.Add(new QuickObjectProperty("P2") { Name = "Color" });
            file.RolloverTooltips.Add(line);
            file.ObjectActions.Add(new ObjectAction("OA0") { Name = "Default", RbSingle = "menu0" });
            file.ObjectActions.Add(new ObjectAction("OA1") { Name = "Text", DblClickSingle = "edit" });

            var cfg = Cuix.ToCfg(file);

            Assert.Equal(new[] { "Intername=sID_Snap", "Style=i2" }, Cuix.Section(cfg, @"[\Statusbar\SB_Item]"));
            Assert.Equal(new[] { "Style=i0" }, Cuix.Section(cfg, @"[\Statusbar\sep0]"));
            // Only RSide is set among the flags, and the expected order is Id, ClassName, Style,
            // RSide, whatever the initializer order.
            Assert.Equal(new[] { "Id=i5", "ClassName=sEdit", "Style=i0", "RSide=f1" }, Cuix.Section(cfg, @"[\Statusbar\SB_Ctrl]"));
            // FixedWidth is never set on the control, yet it is expected as f0.
            Assert.Equal(new[] { "Intername=sLayerCombo", "Width=i120", "FixedWidth=f0" }, Cuix.Section(cfg, @"[\ConfigMan\Controls\CT_Layer]"));
            Assert.Equal(new[] { "Name=sRecent", "CustomId=i7" }, Cuix.Section(cfg, @"[\Menu\MN_File\MI_Recent]"));
            // The section takes the quick object's ClassName "Line", not its id "Q1", and the
            // category name does not appear in the header. Each property becomes its Name set to
            // the checked flag, so the unchecked Color gives f0.
            Assert.Equal(new[] { "Layer=f1", "Color=f0" }, Cuix.Section(cfg, @"[\RolloverTooltips\Line]"));
            Assert.Equal(new[] { "RbSingle=smenu0" }, Cuix.Section(cfg, @"[\MouseProf\ObjectActions]"));
            Assert.Equal(new[] { "DblClickSingle=sedit" }, Cuix.Section(cfg, @"[\MouseProf\ObjectActions\Text]"));
            Assert.DoesNotContain(@"[\MouseProf\ObjectActions\Default]", cfg);
        }

        [Fact]
        public void MenuItemsOfTheLastCommandListHaveNoName()
        {
            var file = new CustomizationFile();
            var menu = new Menu("MN") { IsTopLevel = true };
            menu.Items.Add(new MenuItem("MI_Last") { DisplayName = "Recent", Intername = "lastcommand1" });
            menu.Items.Add(new MenuItem("MI_Line") { DisplayName = "Line", Intername = "ID_Line" });
            menu.Items.Add(new MenuItem("MI_Free") { DisplayName = "Free", Intername = null });
            file.MainMenus.Add(menu);

            var cfg = Cuix.ToCfg(file);

            Assert.Equal(new[] { "Intername=slastcommand1" }, Cuix.Section(cfg, @"[\Menu\MN\MI_Last]"));
            Assert.Equal(new[] { "Name=sLine", "Intername=sID_Line" }, Cuix.Section(cfg, @"[\Menu\MN\MI_Line]"));
            Assert.Equal(new[] { "Name=sFree" }, Cuix.Section(cfg, @"[\Menu\MN\MI_Free]"));
        }

        [Fact]
        public void CommandsWriteTheirWeightAndBitmapId()
        {
            var file = new CustomizationFile();
            file.Tools.Add(new Command("C1") { Intername = "ID_A", BitmapId = "ICON_A", BitmapIdInt = 3, IsUserCommand = false });
            file.Tools.Add(new Command("C2") { Intername = "ID_B", BitmapId = "id_b", BitmapIdInt = 7, StartWeight = 10, Weight = 25, IsUserCommand = false });
            // With no weights set, the expected Weight is i30, the same as C1. With no bitmap, no
            // BitmapId line appears. None of the three commands expects an IsUserCommand line.
            file.Tools.Add(new Command("C3") { Intername = "ID_C", IsUserCommand = false });

            var cfg = Cuix.ToCfg(file);

            Assert.Equal(new[] { "Weight=i30", "CmdType=i1", "Intername=sID_A", "BitmapId=sICON_A" }, Cuix.Section(cfg, @"[\ConfigMan\Commands\C1]"));
            Assert.Equal(new[] { "Weight=z10,25", "CmdType=i1", "Intername=sID_B", "BitmapId=i7" }, Cuix.Section(cfg, @"[\ConfigMan\Commands\C2]"));
            Assert.Equal(new[] { "Weight=i30", "CmdType=i1", "Intername=sID_C" }, Cuix.Section(cfg, @"[\ConfigMan\Commands\C3]"));
        }
    }
}
