using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NCCustomizer.Core.Helpers;
using NCCustomizer.Core.Models;
using NCCustomizer.Core.Models.Accelerators;
using NCCustomizer.Core.Models.Menus;
using NCCustomizer.Core.Models.ObjectActions;
using NCCustomizer.Core.Models.QuickObjects;
using NCCustomizer.Core.Models.Statusbar;
using NCCustomizer.Core.Models.Toolbars;
using NCCustomizer.Core.Models.Tools;
using NLog;

namespace NCCustomizer.Core.Services
{
    /// <summary>
    /// A letter after the '=' tags each value. In this writer, i goes with integers, s with
    /// strings, f with 1/0 flags and z with a start,current weight pair. Optional keys are passed
    /// to WriteLineEx along with a condition, which here is usually that the string value is
    /// non-empty.
    /// </summary>
    public class CfgFileWriter : ICustomizationFileWriter
    {
        /// <summary>
        /// Progress is logged at Info, empty areas at Warn and any failure at Fatal.
        /// </summary>
        private readonly ILogger _logger;
        public CfgFileWriter(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// FileMode.Create truncates an existing file, so a failure part-way leaves a partly
        /// written file behind. The exception is logged as Fatal and rethrown unchanged, and the
        /// using blocks still dispose the writer and the stream.
        /// </summary>
        public void WriteFile(string fileName, CustomizationFile file)
        {
            try
            {

                _logger.Info("\n\nStart writing to file: {0}\n", fileName);
                // Encoding.Default is the platform's default encoding, so non-ASCII names are
                // stored in whatever encoding that resolves to on the running machine.
                using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                using (var sw = new StreamWriter(fs, Encoding.Default))
                {
                    // The root marker is written once, before any section; the call order below
                    // fixes the order of sections in the output.
                    sw.WriteLine("[\\]");
                    _logger.Info("Write header");
                    WriteHeader(sw, file);
                    _logger.Info("");

                    _logger.Info("Write main menu");
                    WriteMainMenu(sw, file);
                    _logger.Info("");

                    _logger.Info("Write context menus");
                    WritePopupMenus(sw, file);
                    _logger.Info("");

                    _logger.Info("Write toolbars");
                    WriteToolbars(sw, file);
                    _logger.Info("");

                    _logger.Info("Write toolbars positions");
                    WriteToolbarsPositions(sw, file);
                    _logger.Info("");

                    _logger.Info("Write statusbar");
                    WriteStatusbar(sw, file);
                    _logger.Info("");

                    _logger.Info("Write tools");
                    WriteTools(sw, file);
                    _logger.Info("");

                    _logger.Info("Write accelerators");
                    WriteAccelerators(sw, file);
                    _logger.Info("");

                    _logger.Info("Write rollover tooltips");
                    WriteRolloverTooltips(sw, file);
                    _logger.Info("");

                    _logger.Info("Write object actions");
                    WriteObjectActions(sw, file);
                    _logger.Info("");
                }
            }
            catch (Exception ex)
            {
                _logger.Fatal(ex);
                throw;
            }
        }

        #region header

        /// <summary>
        /// Version and Type are always written. LastEdited is the local time at the moment of
        /// writing, in dd-MM-yyyy HH:mm:ss form, so it changes on every save even when the model
        /// does not.
        /// </summary>
        private void WriteHeader(StreamWriter sw, CustomizationFile file)
        {
            sw.WriteLine();
            sw.WriteLine(@"[\CFGHeader]");
            sw.WriteLine("Version=i{0}", file.Version);
            sw.WriteLine("Type=i{0}", file.Type);
            sw.WriteLine("LastEdited=s{0}", DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"));
            sw.WriteLineEx(string.Format("Description=s{0}", file.Description), !string.IsNullOrEmpty(file.Description));
            sw.WriteLineEx(string.Format("Source=s{0}", file.Source), !string.IsNullOrEmpty(file.Source)); 
        }

        #endregion

        #region menu

        private void WriteMainMenu(StreamWriter sw, CustomizationFile file)
        {

            var menus = file.MainMenus.Where(x => x.IsTopLevel);
            // The as-cast reuses the sequence if it is already a list; otherwise it is
            // materialised once, so Any and foreach don't each rerun the Where filter.
            var topLevelMenus = menus as IList<Menu> ?? menus.ToList();

            if (!topLevelMenus.Any())
            {
                _logger.Warn("Missing main menus");
                return;
            }

            sw.WriteLine();
            sw.WriteLine(@"[\Menu]");
            // The same fixed UserImages value is written for every main menu section.
            sw.WriteLine("UserImages=sUserimages.bmp");

            foreach (var menu in topLevelMenus)
            {
                WriteMenu(sw, menu, file, @"[\Menu");
            }
        }

        /// <summary>
        /// Popup trees use the bare "[" prefix, so each becomes a root section such as [\Ctx].
        /// After all trees are written, [\RBMenus] registers each top-level popup by UID with its
        /// DisplayName.
        /// </summary>
        private void WritePopupMenus(StreamWriter sw, CustomizationFile file)
        {
            var menus = file.PopupMenus.Where(x => x.IsTopLevel);

            var topLevelMenus = menus as IList<Menu> ?? menus.ToList();

            if (!topLevelMenus.Any())
            {
                _logger.Warn("Missing popup menus");
                return;
            }

            foreach (var menu in topLevelMenus)
            {
                WriteMenu(sw, menu, file, "[");
            }

            sw.WriteLine();
            sw.WriteLine(@"[\RBMenus]");
            foreach(var menu in topLevelMenus)
            {
                sw.WriteLine(@"[\RBMenus\{0}]", menu.Uid);
                sw.WriteLine("DisplayName=s{0}", menu.DisplayName);
                _logger.Info("Added popup menu with UID={0} to [\\RBMenu] section", menu.Uid);
            }
        }

        /// <summary>
        /// Writes one menu section and its items, recursing into submenus. parentSectionName is an
        /// open path with no closing bracket. For example, parent "[\Menu" with UID File gives
        /// [\Menu\File], an item Open gives [\Menu\File\Open], and a submenu Recent recurses with
        /// parent "[\Menu\File" to write [\Menu\File\Recent]. A null menu, as when a MenuRef
        /// matches no UID, writes nothing.
        /// </summary>
        private void WriteMenu(StreamWriter sw, Menu menu, CustomizationFile file, string parentSectionName)
        {
            if (menu == null)
            {
                return;
            }
           
            _logger.Info("");
            _logger.Info("Write menu with UID={0}", menu.Uid);
            var menuSectionName = string.Format(@"{0}\{1}", parentSectionName, menu.Uid);

            // Only top-level sections are preceded by a blank line; nested sections follow their
            // parent directly.
            if (parentSectionName == "[" || parentSectionName == @"[\Menu")
            {
                sw.WriteLine();
            }

            sw.WriteLine(menuSectionName + "]");
            sw.WriteLineEx(string.Format("Intername=s{0}", menu.Intername), !string.IsNullOrEmpty(menu.Intername));
            sw.WriteLineEx(string.Format("Name=s{0}", menu.DisplayName), !string.IsNullOrEmpty(menu.DisplayName));

            // Separators are numbered sep0, sep1 and so on within this menu. Each recursive call
            // starts its own counter at 0, so a submenu numbers its separators independently of
            // its parent.
            var sep = 0;

            foreach (var item in menu.Items)
            {
                if (item is MenuItem)
                {
                    var mi = (MenuItem) item;
                    _logger.Info("Write menu item with UID={0}", mi.Uid);
                    // A separator gets only its section header; continue skips the name keys
                    // below.
                    if (mi.IsSeparator)
                    {
                        _logger.Info("Menu item is separator");
                        sw.WriteLine(@"{0}\sep{1}]", menuSectionName, sep);
                        ++sep;
                        continue;
                    }
                    sw.WriteLine(@"{0}\{1}]", menuSectionName, mi.Uid);
                    // The Name is suppressed for items whose Intername starts with "LastCommand",
                    // whatever the case. A null Intername counts as empty.
                    sw.WriteLineEx(string.Format("Name=s{0}", mi.DisplayName), !string.IsNullOrEmpty(mi.DisplayName) && !(mi.Intername ?? string.Empty).StartsWith("LastCommand", StringComparison.OrdinalIgnoreCase));
                    sw.WriteLineEx(string.Format("Intername=s{0}", mi.Intername), !string.IsNullOrEmpty(mi.Intername));

                }
                if (item is CustomMenuItem)
                {
                    var cmi = (CustomMenuItem)item;
                    _logger.Info("Write custom menu item with UID={0}", cmi.Uid);
                    sw.WriteLine(@"{0}\{1}]", menuSectionName, cmi.Uid);
                    sw.WriteLineEx(string.Format("Name=s{0}", cmi.DisplayName), !string.IsNullOrEmpty(cmi.DisplayName));
                    // CustomId is written for every custom item, even when it is zero.
                    sw.WriteLine("CustomId=i{0}", cmi.CustomId);
                    sw.WriteLineEx(string.Format("Icon=s{0}", cmi.Icon), !string.IsNullOrEmpty(cmi.Icon));
                }

                // submenu
                if (item is MenuRef)
                {

                    var refMenuUid = ((MenuRef)item).MenuReference;
                    _logger.Info("Write submenu with UID={0}", refMenuUid);

                    // The lookup ignores case and searches MainMenus before PopupMenus, so a UID
                    // found in both resolves to the main-menu entry, and among duplicates the
                    // first match wins.
                    var refMenu = file.MainMenus.FirstOrDefault(x => x.Uid.Equals(refMenuUid, StringComparison.OrdinalIgnoreCase)) 
                        ?? file.PopupMenus.FirstOrDefault(x => x.Uid.Equals(refMenuUid, StringComparison.OrdinalIgnoreCase));

                    // The submenu's section and its items are written immediately after this
                    // point, as deeper paths under the current menu.
                    WriteMenu(sw, refMenu, file, menuSectionName);
                }
            }
        }

        #endregion

        #region toolbars

        /// <summary>
        /// Writes each top-level toolbar with its items as [\Toolbars\tbUid\itemUid] sections. A
        /// flyout gets no section of its own: the referenced toolbar's items are written inline
        /// into the host toolbar's path.
        /// </summary>
        private void WriteToolbars(StreamWriter sw, CustomizationFile file)
        {

            var toolbars = file.Toolbars.Where(x => x.IsTopLevel);
            var topLevelToolbars = toolbars as IList<Toolbar> ?? toolbars.ToList();

            if (!topLevelToolbars.Any())
            {
                _logger.Warn("Missing tollbars");
                return;
            }
            sw.WriteLine();
            sw.WriteLine(@"[\Toolbars]");

            foreach (var tb in topLevelToolbars)
            {
                _logger.Info("");
                _logger.Info("Write toolbar with UID={0}", tb.Uid);
                sw.WriteLine(@"[\Toolbars\{0}]", tb.Uid);
                sw.WriteLineEx(string.Format("Name=s{0}", tb.DisplayName), !string.IsNullOrEmpty(tb.DisplayName));
                sw.WriteLineEx(string.Format("Intername=s{0}", tb.Intername), !string.IsNullOrEmpty(tb.Intername));
                // ShowTextLabels is always written, as f1 or f0.
                sw.WriteLine("ShowTextLabels=f{0}", tb.ShowTextLabels ? 1 : 0);

                // One separator counter serves both the direct items and any flyout items. For
                // example, a separator followed by a flyout whose toolbar holds one separator
                // gives sep0 and then sep1.
                var sep = 0;

                foreach (var tbitem in tb.Items)
                {
                    if (tbitem is ToolbarButton)
                    {
                        var tbutton = (ToolbarButton)tbitem;
                        _logger.Info("Write toolbar button with UID={0}", tbutton.Uid);
                        if (tbutton.IsSeparator)
                        {
                            _logger.Info("Toolbar button is separator");
                            sw.WriteLine(@"[\Toolbars\{0}\sep{1}]", tb.Uid, sep);
                            ++sep;
                            continue;
                        }
                        sw.WriteLine(@"[\Toolbars\{0}\{1}]", tb.Uid, tbutton.Uid);
                        sw.WriteLineEx(string.Format("Intername=s{0}", tbutton.Intername), !string.IsNullOrEmpty(tbutton.Intername));
 
                    }

                    // Width and FixedWidth are always written, while the other keys appear only
                    // when non-empty. The control's Intername is stored under the ControlName key.
                    if (tbitem is ToolbarControl)
                    {
                        var tbcontrol = (ToolbarControl)tbitem;
                        _logger.Info("Write toolbar control with UID={0}", tbcontrol.Uid);
                        sw.WriteLine(@"[\Toolbars\{0}\{1}]", tb.Uid, tbcontrol.Uid);
                        sw.WriteLineEx(string.Format("ClassName=s{0}", tbcontrol.ClassName), !string.IsNullOrEmpty(tbcontrol.ClassName));
                        sw.WriteLineEx(string.Format("WindowName=s{0}", tbcontrol.WindowName), !string.IsNullOrEmpty(tbcontrol.WindowName));
                        sw.WriteLine("Width=i{0}", tbcontrol.Width);
                        sw.WriteLine("FixedWidth=f{0}", tbcontrol.FixedWidth ? 1 : 0);
                        sw.WriteLineEx(string.Format("ControlName=s{0}", tbcontrol.Intername), !string.IsNullOrEmpty(tbcontrol.Intername));

                    }

                    if (tbitem is ToolbarFlyout)
                    {
                        var tbf = (ToolbarFlyout)tbitem;
                        _logger.Info("Write toolbar flyout with UID={0}", tbf.Uid);
                        // This lookup uses exact-case ==, unlike menu references, which ignore
                        // case. If no toolbar matches, a warning is logged and the flyout adds
                        // nothing to the output.
                        var tbFlyoutToolbar = file.Toolbars.FirstOrDefault(x => x.Uid == tbf.ToolbarReference);
                        if (tbFlyoutToolbar != null)
                        {
                            _logger.Info("Found source toolbar with UID={0}", tbFlyoutToolbar.Uid);
                            foreach (var item in tbFlyoutToolbar.Items)
                            {
                                if (item is ToolbarButton)
                                {
                                    var tbutton = (ToolbarButton)item;
                                    _logger.Info("Write toolbar button with UID={0}", tbutton.Uid);
                                    if (tbutton.IsSeparator)
                                    {
                                        _logger.Info("Toolbar button is separator");
                                        sw.WriteLine(@"[\Toolbars\{0}\sep{1}]", tb.Uid, sep);
                                        ++sep;
                                    }
                                    else
                                    {
                                        sw.WriteLine(@"[\Toolbars\{0}\{1}]", tb.Uid, tbutton.Uid);
                                        sw.WriteLineEx(string.Format("Intername=s{0}", tbutton.Intername), !string.IsNullOrEmpty(tbutton.Intername));
                                    }

                                }

                                else if (item is ToolbarControl)
                                {
                                    var tbcontrol = (ToolbarControl)item;
                                    _logger.Info("Write toolbar button with UID={0}", tbcontrol.Uid);
                                    sw.WriteLine(@"[\Toolbars\{0}\{1}]", tb.Uid, tbcontrol.Uid);
                                    sw.WriteLineEx(string.Format("ClassName=s{0}", tbcontrol.ClassName), !string.IsNullOrEmpty(tbcontrol.ClassName));
                                    sw.WriteLineEx(string.Format("WindowName=s{0}", tbcontrol.WindowName), !string.IsNullOrEmpty(tbcontrol.WindowName));
                                    sw.WriteLine("Width=i{0}", tbcontrol.Width);
                                    sw.WriteLine("FixedWidth=f{0}", tbcontrol.FixedWidth ? 1 : 0);
                                    sw.WriteLineEx(string.Format("ControlName=s{0}", tbcontrol.Intername), !string.IsNullOrEmpty(tbcontrol.Intername));
                                }

                                // FlyOutStart=f1 marks the first inlined item and f0 the last.
                                // Each line lands in the section just written for that item. When
                                // the source toolbar has a single item, that one section receives
                                // f1 and then f0.
                                if (item == tbFlyoutToolbar.Items.First())
                                {
                                    sw.WriteLine("FlyOutStart=f1");
                                }
                                if (item == tbFlyoutToolbar.Items.Last())
                                {
                                    sw.WriteLine("FlyOutStart=f0");
                                }
                            }
                        }
                        else
                        {
                            _logger.Warn("Source toolbar not found");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Covers every toolbar in file.Toolbars in list order, including those that are not
        /// top-level and serve only as flyout sources. Unlike the other areas, an empty list
        /// returns without a warning.
        /// </summary>
        private void WriteToolbarsPositions(StreamWriter sw, CustomizationFile file)
        {
            if (!file.Toolbars.Any())
            {
                return;
            }
            sw.WriteLine("[\\ToolbarsPos]");
            foreach (var tbitem in file.Toolbars)
            {
                _logger.Info("Write position for toolbar with UID={0}", tbitem.Uid);
                sw.WriteLine(@"[\ToolbarsPos\{0}]", tbitem.Uid);
                sw.WriteLine("DockPosition=s{0}", tbitem.Position);
                sw.WriteLine("Row=i{0}", tbitem.Row);
                sw.WriteLine("Pos=i{0}", tbitem.Pos);
                sw.WriteLine("InitialVisible=f{0}", tbitem.IsVisible ? 1 : 0);

            }
        }
        #endregion
        #region statusbar

        private void WriteStatusbar(StreamWriter sw, CustomizationFile file)
        {
            var statusbarItems = file.StatusbarItems;
            if (!statusbarItems.Any())
            {
                _logger.Warn("Missing statusbar");
                return;
            }
            sw.WriteLine();
            sw.WriteLine(@"[\Statusbar]");

            var sep = 0;

            foreach (var item in statusbarItems)
            {
                if (item is StatusbarItem)
                {
                    var sbi = (StatusbarItem) item;
                    _logger.Info("Write statusbar button with UID={0}", sbi.Uid);
                    // Unlike in menus and toolbars, a separator here does not skip the rest of the
                    // loop body, so it still receives the shared Style, Description, DispName,
                    // RSide and Icon keys below.
                    if (sbi.IsSeparator)
                    {
                        _logger.Info("Statusbar button is separator");
                        sw.WriteLine(@"[\Statusbar\sep{0}]", sep);
                        ++sep;
                    }
                    else
                    {
                        sw.WriteLine(@"[\Statusbar\{0}]", sbi.Uid);
                        sw.WriteLineEx(string.Format("Intername=s{0}", sbi.Intername), !string.IsNullOrEmpty(sbi.Intername));
                        sw.WriteLineEx(string.Format("LbMenu=s{0}", sbi.LbMenu), !string.IsNullOrEmpty(sbi.LbMenu));
                    }
                }
                else if (item is StatusbarProperty)
                {
                    var sbp = (StatusbarProperty) item;
                    _logger.Info("Write statusbar property with UID={0}", sbp.Uid);
                    sw.WriteLine(@"[\Statusbar\{0}]", sbp.Uid);
                    // An Id of -1 means no Id key is written.
                    sw.WriteLineEx(string.Format("Id=i{0}",sbp.Id), sbp.Id != -1);
                    sw.WriteLineEx(string.Format("ClassName=s{0}", sbp.ClassName), !string.IsNullOrEmpty(sbp.ClassName));
                    sw.WriteLineEx(string.Format("WindowName=s{0}", sbp.WindowName), !string.IsNullOrEmpty(sbp.WindowName));
                    sw.WriteLine("Width=i{0}", sbp.Width);
                    sw.WriteLine("FixedWidth=f{0}", sbp.FixedWidth ? 1 : 0);
                }
                else
                {
                    // Every item that is neither a StatusbarItem nor a StatusbarProperty is cast
                    // to StatusbarControl, so StatusbarItems may hold only these three kinds; any
                    // other type throws InvalidCastException here.
                    var sbc = (StatusbarControl) item;
                    _logger.Info("Write statusbar control with UID={0}", sbc.Uid);
                    sw.WriteLine(@"[\Statusbar\{0}]", sbc.Uid);
                    sw.WriteLineEx(string.Format("Id=i{0}", sbc.Id), sbc.Id != -1);
                    sw.WriteLineEx(string.Format("ClassName=s{0}", sbc.ClassName), !string.IsNullOrEmpty(sbc.ClassName));
                    sw.WriteLineEx(string.Format("WindowName=s{0}", sbc.WindowName), !string.IsNullOrEmpty(sbc.WindowName));
                    sw.WriteLineEx(string.Format("ControlName=s{0}", sbc.Intername), !string.IsNullOrEmpty(sbc.Intername));
                }

                // Style is always written. RSide and Icon appear only as f1 when true and are left
                // out entirely when false.
                sw.WriteLine("Style=i{0}", item.Style);
                sw.WriteLineEx(string.Format("Description=s{0}", item.Description), !string.IsNullOrEmpty(item.Description));
                sw.WriteLineEx(string.Format("DispName=s{0}", item.DisplayName), !string.IsNullOrEmpty(item.DisplayName));
                sw.WriteLineEx("RSide=f1", item.RSide);
                sw.WriteLineEx("Icon=f1", item.Icon);
            }            
        }

        #endregion

        #region accelerators

        /// <summary>
        /// Accelerators that share an Intername are merged into one line: the key is the Intername
        /// and the value is the shortcuts joined by commas in list order. Groups come out in order
        /// of each Intername's first appearance. For example, two entries for Copy with Ctrl+C and
        /// Ctrl+Insert give Copy=sCtrl+C,Ctrl+Insert.
        /// </summary>
        private void WriteAccelerators(StreamWriter sw, CustomizationFile file)
        {
            var accelerators = file.Accelerators;
            if (!accelerators.Any())
            {
                _logger.Warn("Missing accelerators");
                return;
            }

            sw.WriteLine();
            sw.WriteLine(@"[\Accelerators]");

            foreach (var grp in accelerators.GroupBy(x=>x.Intername))
            {
                var sb = new StringBuilder();
                foreach (var acc in grp)
                {
                    sb.Append(acc.Shortcut);
                    sb.Append(',');
                }
                // Removes the trailing comma. A GroupBy group always has at least one element, so
                // there is always exactly one trailing comma to drop.
                if (sb.Length>0)
                {
                    sb.Length -= 1;                    
                }
                sw.WriteLine("{0}=s{1}", grp.Key, sb);
                _logger.Info("Write accelerator {0}=s{1}", grp.Key, sb);
            }
        }

        #endregion

        #region tools

        /// <summary>
        /// Splits Tools by runtime type into commands and controls; items of any other type are not
        /// written. The [\ConfigMan] header appears only when at least one command or control
        /// exists, and its subsections follow in the order commands, controls, categories.
        /// </summary>
        private void WriteTools(StreamWriter sw, CustomizationFile file)
        {
            var commands = file.Tools.OfType<Command>();
            var controls = file.Tools.OfType<Control>();

            // Each list is materialised once because it is enumerated again in the writer it is
            // passed to.
            var cm = commands as IList<Command> ?? commands.ToList();
            var cr = controls as IList<Control> ?? controls.ToList();
            if (cm.Any() || cr.Any())
            {
                sw.WriteLine();
                sw.WriteLine(@"[\ConfigMan]");
            }
 
            _logger.Info("");
            _logger.Info("Write commands");
            WriteCommands(sw, cm);
            _logger.Info("");

            _logger.Info("Write controls");
            WriteControls(sw, cr);
            _logger.Info("");

            _logger.Info("Write categories");
            WriteCategories(sw, file);      
            
        }

        private void WriteCommands(StreamWriter sw, IList<Command> commands)
        {

            if (!commands.Any())
            {
                _logger.Warn("Missing commands");
                return;
            }
            sw.WriteLine(@"[\ConfigMan\Commands]");

            foreach (var cmditem in commands)
            {
                _logger.Info("");
                _logger.Info("Write command with UID={0}", cmditem.Uid);
                sw.WriteLine(@"[\ConfigMan\Commands\{0}]", cmditem.Uid);
                // Equal weights are written as a plain integer; otherwise both are written as a
                // pair, start weight first. For example, StartWeight 10 with Weight 25 gives
                // Weight=z10,25, while 10 and 10 give Weight=i10.
                if (cmditem.Weight == cmditem.StartWeight)
                {
                    sw.WriteLine("Weight=i{0}", cmditem.Weight);
                    _logger.Info("Weight is equals to StartWeight");
                }
                else
                {
                    sw.WriteLine("Weight=z{0},{1}", cmditem.StartWeight, cmditem.Weight);
                    _logger.Info("Weight doesn't equals to StartWeight");
                }

                // CmdType holds the enum's integer value, not its name.
                sw.WriteLine("CmdType=i{0}", (int)cmditem.Type);
                sw.WriteLineEx(string.Format("Caps=s{0}", cmditem.Caps), !string.IsNullOrEmpty(cmditem.Caps));
                sw.WriteLineEx(string.Format("Intername=s{0}", cmditem.Intername), !string.IsNullOrEmpty(cmditem.Intername));
                sw.WriteLineEx(string.Format("LocalName=s{0}", cmditem.LocalName), !string.IsNullOrEmpty(cmditem.LocalName));
                sw.WriteLineEx(string.Format("DispName=s{0}", cmditem.DisplayName), !string.IsNullOrEmpty(cmditem.DisplayName));
                sw.WriteLineEx(string.Format("StatusText=s{0}", cmditem.StatusText), !string.IsNullOrEmpty(cmditem.StatusText));
                sw.WriteLineEx(string.Format("TooltipText=s{0}", cmditem.TooltipText), !string.IsNullOrEmpty(cmditem.TooltipText));
                sw.WriteLineEx(string.Format("BitmapDll=s{0}", cmditem.BitmapDll), !string.IsNullOrEmpty(cmditem.BitmapDll));
                sw.WriteLineEx(string.Format("Icon=s{0}", cmditem.Icon), !string.IsNullOrEmpty(cmditem.Icon));
                // The string BitmapId is used only when it is non-empty and differs from
                // Intername, ignoring case. Otherwise the integer form is used unless it is -1,
                // and in that case no BitmapId is written. For example, Intername Copy with
                // BitmapId copy falls through to the integer branch.
                if (!string.IsNullOrEmpty(cmditem.BitmapId) && !string.Equals(cmditem.BitmapId, cmditem.Intername, StringComparison.OrdinalIgnoreCase))
                {
                    sw.WriteLine("BitmapId=s{0}", cmditem.BitmapId);
                }
                else if (cmditem.BitmapIdInt != -1)
                {
                    sw.WriteLine("BitmapId=i{0}", cmditem.BitmapIdInt);
                }
                sw.WriteLineEx(string.Format("Keyword=s{0}",cmditem.Keyword), !string.IsNullOrEmpty(cmditem.Keyword));
                sw.WriteLineEx("IsUserCommand=f1",cmditem.IsUserCommand);
                // A blank line ends each command section.
                sw.WriteLine();
            }
        }

        private void WriteControls(StreamWriter sw, IList<Control> controls)
        {
            if (!controls.Any())
            {
                _logger.Warn("Missing controls");
                return;
            }
            sw.WriteLine();
            sw.WriteLine(@"[\ConfigMan\Controls]");
            foreach (var ctritem in controls)
            {
                _logger.Info("");
                _logger.Info("Write control with UID={0}", ctritem.Uid);
                sw.WriteLine(@"[\ConfigMan\Controls\{0}]", ctritem.Uid);
                sw.WriteLineEx(string.Format("Intername=s{0}", ctritem.Intername), !string.IsNullOrEmpty(ctritem.Intername));
                sw.WriteLineEx(string.Format("LocalName=s{0}", ctritem.LocalName), !string.IsNullOrEmpty(ctritem.LocalName));
                sw.WriteLineEx(string.Format("ClassName=s{0}", ctritem.ClassName), !string.IsNullOrEmpty(ctritem.ClassName));
                sw.WriteLineEx(string.Format("WindowName=s{0}", ctritem.WindowName), !string.IsNullOrEmpty(ctritem.WindowName));

                sw.WriteLine("Width=i{0}",ctritem.Width);
                sw.WriteLine("FixedWidth=f{0}",ctritem.FixedWidth ? 1 :0);
            }                       
        }

        /// <summary>
        /// Writes a DispName section per category and, beneath it, an Internames subsection that
        /// lists the names of the category's commands.
        /// </summary>
        private void WriteCategories(StreamWriter sw, CustomizationFile file)
        {
            if (!file.Categories.Any())
            {
                _logger.Warn("Categories missing");
                return;
            }
            sw.WriteLine();
            sw.WriteLine(@"[\ConfigMan\Categories]");
            foreach (var catitem in file.Categories)
            {
                _logger.Info("");
                _logger.Info("Write category with UID={0}", catitem.Uid);
                // A category with a null or empty command list gets no section at all; it is only
                // logged.
                if ((catitem.Commands == null) || (catitem.Commands.Count == 0))
                {
                    _logger.Warn("Not found commands in category");
                    continue;
                }
                sw.WriteLine(@"[\ConfigMan\Categories\{0}]", catitem.Uid);
                sw.WriteLine("DispName=s{0}", catitem.Name);
                // The Internames subsection holds bare names, one per line rather than key=value
                // pairs. Commands with an empty Intername are skipped, so this subsection can end
                // up with no lines.
                sw.WriteLine(@"[\ConfigMan\Categories\{0}\Internames]", catitem.Uid);

                foreach (var cmd in catitem.Commands)
                {
                    _logger.Info("Write command with Intername={0}", cmd.Intername);
                    if (!string.IsNullOrEmpty(cmd.Intername))
                    {
                        sw.WriteLine(cmd.Intername);
                    }
                }
            }
        }

        #endregion

        #region rollovertooltips

        /// <summary>
        /// Writes one section per ClassName. The property categories are flattened, so each
        /// property becomes a Name=f1 or Name=f0 line, and the category grouping does not appear in
        /// the output.
        /// </summary>
        private void WriteRolloverTooltips(StreamWriter sw, CustomizationFile file)
        {
            if (!file.RolloverTooltips.Any())
            {
                _logger.Warn("Missing rollover tooltips");
                return;
            }

            sw.WriteLine();
            sw.WriteLine(@"[\RolloverTooltips]");

            foreach (var rtitem in file.RolloverTooltips)
            {
                _logger.Info("Write rollover tooltips for class={0}", rtitem.ClassName);
                sw.WriteLine(@"[\RolloverTooltips\{0}]", rtitem.ClassName);
                foreach (var qopc in rtitem.Categories)
                {
                    foreach (var qop in qopc.Properties)
                    {
                        _logger.Info("Write property with Name={0}", qop.Name);
                        sw.WriteLine("{0}=f{1}", qop.Name, qop.IsChecked ? 1 : 0);
                    }
                }
            }
        }
        #endregion

        #region mouseprofile - object actions

        /// <summary>
        /// The first entry is treated as the default: its four keys go directly under
        /// [\MouseProf\ObjectActions], with no section of its own and without its Name. Each entry
        /// from index 1 on gets a [\MouseProf\ObjectActions\Name] section. For example, the list
        /// [default, Wall, Door] yields the default keys, then a Wall section, then a Door section.
        /// </summary>
        private void WriteObjectActions(StreamWriter sw, CustomizationFile file)
        {
            if (!file.ObjectActions.Any())
            {
                _logger.Warn("Missing object actions");
                return;
            }

            sw.WriteLine();
            sw.WriteLine(@"[\MouseProf]");
            sw.WriteLine(@"[\MouseProf\ObjectActions]");

            var firstObjectAction = file.ObjectActions.FirstOrDefault();
            // If the first element is null, no default keys are written, but the loop below still
            // writes every later entry.
            if (firstObjectAction != null)
            {
                _logger.Info("Write default action");
                sw.WriteLineEx(string.Format("DblClickSingle=s{0}", firstObjectAction.DblClickSingle), !string.IsNullOrEmpty(firstObjectAction.DblClickSingle));
                sw.WriteLineEx(string.Format("DblClickMulty=s{0}", firstObjectAction.DblClickMulty), !string.IsNullOrEmpty(firstObjectAction.DblClickMulty));
                sw.WriteLineEx(string.Format("RbSingle=s{0}", firstObjectAction.RbSingle), !string.IsNullOrEmpty(firstObjectAction.RbSingle));
                sw.WriteLineEx(string.Format("RbMulty=s{0}", firstObjectAction.RbMulty), !string.IsNullOrEmpty(firstObjectAction.RbMulty));
            }


            // Starts at 1 because index 0 has already been written as the default.
            for (var i = 1; i < file.ObjectActions.Count; i++)
            {
                var objectAction = file.ObjectActions[i];
                _logger.Info("Write action with Name={0}", objectAction.Name);
                sw.WriteLine(@"[\MouseProf\ObjectActions\{0}]", objectAction.Name);
                sw.WriteLineEx(string.Format("DblClickSingle=s{0}", objectAction.DblClickSingle), !string.IsNullOrEmpty(objectAction.DblClickSingle));
                sw.WriteLineEx(string.Format("DblClickMulty=s{0}", objectAction.DblClickMulty), !string.IsNullOrEmpty(objectAction.DblClickMulty));
                sw.WriteLineEx(string.Format("RbSingle=s{0}", objectAction.RbSingle), !string.IsNullOrEmpty(objectAction.RbSingle));
                sw.WriteLineEx(string.Format("RbMulty=s{0}", objectAction.RbMulty), !string.IsNullOrEmpty(objectAction.RbMulty));
            }
        }

        #endregion
    }
}
