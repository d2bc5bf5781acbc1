/*
 * Loads a CUIX archive into a CustomizationFile. ReadFile opens the zip with DotNetZip (Ionic.Zip)
 * and takes four entries by name. It hands each entry to a reader that extracts it to memory,
 * parses it as XML and adds models to the one shared CustomizationFile, going through commands,
 * toolbars, menus and accelerators in turn. Each step logs through NLog. A missing entry only logs
 * a warning, while any exception is logged as fatal and rethrown, so no partial result is
 * returned.
 */
namespace NCCustomizer.Core.Services
{
    #region

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Ionic.Zip;

    using NCCustomizer.Core.Helpers;
    using NCCustomizer.Core.Models;
    using NCCustomizer.Core.Models.Menus;
    using NCCustomizer.Core.Models.Tools;
    using NCCustomizer.Core.Models.Toolbars;

    using NLog;

    #endregion

    public class CuixFileReader : ICustomizationFileReader
    {
        private readonly ILogger _logger;

        public CuixFileReader(ILogger logger)
        {
            this._logger = logger;
        }

        public CustomizationFile ReadFile(string fileName)
        {
            var file = new CustomizationFile();
            try
            {
                this._logger.Info("Start reading file: {0}", fileName);
                // FileInfo.Length throws FileNotFoundException if the path does not exist, before
                // the zip is opened; the catch below logs that exception and rethrows it.
                var fileSize = new FileInfo(fileName).Length;
                this._logger.Info("Size of file: {0} Bytes\n", fileSize);
                // Each Read method checks its entry for null and returns after a warning, so an
                // archive that lacks one of these four names still yields the other parts.
                using (var zip = ZipFile.Read(fileName))
                {
                    this._logger.Info("Read tools");
                    // Must run first: ReadToolbar, ReadMenu and ReadAccelerators resolve MacroRef
                    // IDs against file.Tools, and any lookup made before this finds nothing.
                    this.ReadTools(zip["MenuGroup.cui"], file);
                    this._logger.Info("{0} tools was created", file.Tools.Count);
                    this._logger.Info("Read toolbars");
                    this.ReadToolbars(zip["ToolbarRoot.cui"], file);
                    this._logger.Info("{0} toolbars was created", file.Toolbars.Count);
                    this._logger.Info("Read menus");
                    this.ReadMenus(zip["PopMenuRoot.cui"], file);
                    this._logger.Info("{0} main menus was created", file.MainMenus.Count);
                    this._logger.Info("{0} popup menus was created", file.PopupMenus.Count);
                    this._logger.Info("Read accelerators");
                    this.ReadAccelerators(zip["AcceleratorRoot.cui"], file);
                    this._logger.Info("{0} accelerators was created", file.Accelerators.Count);
                }
                this._logger.Info("");
            }
            catch (Exception ex)
            {
                // The exception is logged at Fatal and then rethrown with a bare throw, which
                // keeps the stack trace, and the caller never receives the half-filled file.
                this._logger.Fatal(ex);
                this._logger.Info("");
                throw;
            }

            return file;
        }

        /// <summary>
        /// Turns every Macro element in MenuGroup.cui, at any depth, into a Command. The command's
        /// UID comes from the Macro's parent element, and the command is filed both under a
        /// Category and in file.Tools.
        /// </summary>
        private void ReadTools(ZipEntry entry, CustomizationFile file)
        {
            if (entry == null)
            {
                this._logger.Warn("Missing file MenuGroup.cui");
                return;
            }

            // The entry is extracted into memory and rewound to position 0 before reading. Without
            // the rewind the reader would start at the end and get an empty string, and
            // XDocument.Parse would throw.
            using (var stream = new MemoryStream())
            {
                entry.Extract(stream);
                stream.Position = 0;

                using (var reader = new StreamReader(stream))
                {
                    var fileContent = reader.ReadToEnd();

                    var doc = XDocument.Parse(fileContent);

                    foreach (var macro in doc.Descendants("Macro"))
                    {
                        // A parent with no UID attribute makes .Value throw
                        // NullReferenceException, which aborts the whole read through ReadFile's
                        // catch.
                        this._logger.Info(
                            "Read command with UID: {0}",
                            macro.Parent.Attribute("UID").Value);
                        var command = new Command(macro.Parent.Attribute("UID").Value);
                        var cmdElement = macro.Element("Command");
                        // Command text containing ';', '^' or '$' is treated as a macro: Intername
                        // becomes "MENUMACRO_" plus the UID, and the raw text is kept in Keyword.
                        // For example, UID ID_Line with text ^C^C_line gives Intername
                        // MENUMACRO_ID_Line. Any other text leaves Intername equal to the bare
                        // UID, and Keyword keeps whatever the Command constructor gave it.
                        if (cmdElement != null
                            && (cmdElement.Value.Contains(';') || cmdElement.Value.Contains('^')
                                || cmdElement.Value.Contains('$')))
                        {
                            command.Intername = "MENUMACRO_" + macro.Parent.Attribute("UID").Value;
                            command.Keyword = cmdElement.Value;
                            this._logger.Info("Macro contains ';', '^', or '$'");
                            this._logger.Info("Intername={0}", command.Intername);
                        }
                        else
                        {
                            command.Intername = macro.Parent.Attribute("UID").Value;
                            this._logger.Info("Macro doesn't contains ';', '^', or '$' - {0}", command.Intername);
                            this._logger.Info("Intername={0}", command.Intername);
                        }

                        // The Macro's type attribute is required, and its value is the category
                        // key. The lookup ignores case, so types File and FILE share one Category.
                        // A new Category receives the type text of the first command seen for both
                        // constructor arguments.
                        command.Category = macro.Attribute("type").Value;
                        var category = file.Categories.FirstOrDefault(x => x.Uid.Equals(command.Category, StringComparison.OrdinalIgnoreCase));
                        if (category == null)
                        {
                            var cat = new Category(command.Category, command.Category);
                            file.Categories.Add(cat);
                            cat.Commands.Add(command);
                        }
                        else category.Commands.Add(command);

                        // Name, SmallImage and HelpString are optional, and a missing one leaves
                        // the Command's default; a SmallImage that is present must carry a Name
                        // attribute.
                        XElement element = macro.Element("Name");
                        if (element != null) command.DisplayName = element.Value;
                        XElement small = macro.Element("SmallImage");
                        if (small != null) command.Icon = small.Attribute("Name").Value;
                        XElement help = macro.Element("HelpString");
                        if (help != null) command.TooltipText = help.Value;

                        // Tools keeps document order and does not check for duplicate UIDs. Later
                        // lookups use FirstOrDefault, so the first command with a given UID wins.
                        file.Tools.Add(command);
                        this._logger.Info("");
                    }
                }
            }
        }

        /// <summary>
        /// Reads every Toolbar element in ToolbarRoot.cui in document order. Each one is marked top
        /// level after ReadToolbar returns, including toolbars that only serve as flyout targets.
        /// </summary>
        private void ReadToolbars(ZipEntry entry, CustomizationFile file)
        {
            if (entry == null)
            {
                this._logger.Warn("Missing file ToolbarRoot.cui");
                return;
            }

            using (var stream = new MemoryStream())
            {
                entry.Extract(stream);
                stream.Position = 0;

                using (var reader = new StreamReader(stream))
                {
                    var fileContent = reader.ReadToEnd();

                    var doc = XDocument.Parse(fileContent);

                    foreach (var element in doc.Descendants("Toolbar"))
                    {
                        var toolbar = this.ReadToolbar(element, file);

                        toolbar.IsTopLevel = true;
                        file.Toolbars.Add(toolbar);
                        this._logger.Info("");
                    }
                }
            }
        }

        /// <summary>
        /// Builds one Toolbar from its XML element. The UID attribute and the Name child are
        /// required, while orientation and visibility are optional. Children become buttons,
        /// controls or flyouts in document order, and any child with another name is ignored.
        /// </summary>
        private Toolbar ReadToolbar(XElement element, CustomizationFile file)
        {
            this._logger.Info("Read toolbar with UID: {0}", element.Attribute("UID").Value);
            var toolbar = new Toolbar(element.Attribute("UID").Value) { DisplayName = element.Element("Name").Value };

            // Orientation is matched case-sensitively, so Top or floating both fall to Float; with
            // no attribute at all, Position keeps its constructor default.
            if (element.Attribute("ToolbarOrient") != null)
            {
                switch (element.Attribute("ToolbarOrient").Value)
                {
                    case "top":
                        toolbar.Position = Toolbar.ToolbarPosition.Top;
                        break;
                    case "bottom":
                        toolbar.Position = Toolbar.ToolbarPosition.Bottom;
                        break;
                    case "left":
                        toolbar.Position = Toolbar.ToolbarPosition.Left;
                        break;
                    case "right":
                        toolbar.Position = Toolbar.ToolbarPosition.Right;
                        break;
                    default:
                        toolbar.Position = Toolbar.ToolbarPosition.Float;
                        break;
                }
            }

            if (element.Attribute("ToolbarVisible") != null)
            {
                // True only when the attribute reads exactly "show". Any other value gives false.
                toolbar.IsVisible = element.Attribute("ToolbarVisible").Value == "show";
            }

            foreach (var item in element.Elements())
            {
                if (item.Name == "ToolbarButton")
                {
                    this._logger.Info("Read toolbar button with UID: {0}", item.Attribute("UID").Value);
                    // IsSeparator is required on every button and is true only for the exact text
                    // "true". A separator is added at once, with no name or command link.
                    var button = new ToolbarButton(item.Attribute("UID").Value)
                    {
                        IsSeparator =
                            item.Attribute("IsSeparator").Value == "true"
                    };

                    if (button.IsSeparator)
                    {
                        this._logger.Info("Button is separator");
                        toolbar.Items.Add(button);
                        this._logger.Info("");
                        continue;
                    }

                    var nameElement = item.Element("Name");
                    if (nameElement != null) button.DisplayName = nameElement.Value;
                    // A button with no MenuItem child, or whose MacroRef matches no command, is
                    // still added but keeps its default Intername.
                    var menuItem = item.Element("MenuItem");
                    if (menuItem != null)
                    {
                        var command = menuItem.Element("MacroRef");
                        if (command != null)
                        {
                            var intername = command.Attribute("MenuMacroID").Value;
                            // The MacroRef ID is compared with command UIDs, ignoring case. The
                            // button takes the command's Intername, which may be the MENUMACRO_
                            // form built in ReadTools.
                            var tool = file.Tools.FirstOrDefault(x => x.Uid.Equals(intername, StringComparison.OrdinalIgnoreCase));
                            if (tool != null)
                            {
                                button.Intername = tool.Intername;
                                this._logger.Info("Linked with command with Intername={0}", intername);
                            }
                            else
                            {
                                this._logger.Warn("Command with Intername={0} not found", intername);
                            }
                        }
                        else
                        {
                            this._logger.Warn("Missing MacroRef element");
                        }
                    }

                    toolbar.Items.Add(button);
                    this._logger.Info("");
                }

                if (item.Name == "ToolbarControl")
                {
                    this._logger.Info("Read toolbar control with UID: {0}", item.Attribute("UID").Value);
                    // A control copies its Control attribute straight into Intername and does not
                    // look anything up in Tools.
                    var control = new ToolbarControl(item.Attribute("UID").Value)
                    {
                        Intername = item.Attribute("Control").Value
                    };
                    toolbar.Items.Add(control);
                    this._logger.Info("");
                }
                if (item.Name == "ToolbarFlyout")
                {
                    this._logger.Info("Read toolbar flyout with UID: {0}", item.Attribute("UID").Value);
                    var flyout = new ToolbarFlyout(item.Attribute("UID").Value);

                    var nameElement = item.Element("FlyoutName");
                    if (nameElement != null) flyout.DisplayName = nameElement.Value;

                    // The flyout's target is searched among the Toolbar elements that share this
                    // toolbar's parent, matching each one's Alias child against pTargetAlias while
                    // ignoring case. A sibling checked before the match that has no Alias child
                    // throws NullReferenceException. When nothing matches, the flyout is added
                    // without a ToolbarReference.
                    var parent = element.Parent;

                    if (parent != null)
                    {
                        var toolbarElement = parent.Elements("Toolbar").FirstOrDefault(x => x.Element("Alias").Value.Equals(item.Attribute("pTargetAlias").Value, StringComparison.OrdinalIgnoreCase));
                        if (toolbarElement != null)
                        {
                            flyout.ToolbarReference = toolbarElement.Attribute("UID").Value;
                            this._logger.Info("Linked with toolbar with UID={0}", toolbarElement.Attribute("UID").Value);
                        }
                        else
                        {
                            this._logger.Warn("Source toolbar with Alias={0} not found", item.Attribute("pTargetAlias").Value);
                        }
                    }


                    toolbar.Items.Add(flyout);
                    this._logger.Info("");
                }
            }

            return toolbar;
        }

        /// <summary>
        /// Reads every PopMenu element in PopMenuRoot.cui, at any depth, and sorts each built Menu
        /// into PopupMenus or MainMenus by its Alias children.
        /// </summary>
        private void ReadMenus(ZipEntry entry, CustomizationFile file)
        {
            if (entry == null)
            {
                this._logger.Warn("Missing file PopMenuRoot.cui");
                return;
            }

            using (var stream = new MemoryStream())
            {
                entry.Extract(stream);
                stream.Position = 0;

                using (var reader = new StreamReader(stream))
                {
                    var fileContent = reader.ReadToEnd();

                    var doc = XDocument.Parse(fileContent);

                    foreach (var popup in doc.Descendants("PopMenu"))
                    {
                        var menu = this.ReadMenu(popup, file);

                        // For example, an alias of POP501 or POP0 sends the menu to PopupMenus.
                        // POP1, POP1000, a non-POP alias or no alias at all sends it to MainMenus,
                        // so submenus also land in MainMenus.
                        if (this.IsShortcut(popup.Elements("Alias")))
                        {
                            file.PopupMenus.Add(menu);
                            this._logger.Info("Menu added to PopupMenus collection");
                        }
                        else
                        {
                            file.MainMenus.Add(menu);
                            this._logger.Info("Menu added to MainMenu collection");
                        }

                        this._logger.Info("");
                    }
                }
            }
        }


        /// <summary>
        /// True when any Alias element falls in the shortcut range tested by ShortcutMenuAlias.
        /// </summary>
        public bool IsShortcut(IEnumerable<XElement> aliases)
        {
            return this.ShortcutMenuAlias(aliases) != null;
        }

        /// <summary>
        /// Picks the alias that marks a main menu: the first POPn with n from 1 to 499, in document
        /// order. Failing that, it returns null if a shortcut alias exists and otherwise the first
        /// alias of any form. For example, [POP700, CUSTOM] gives null and [CUSTOM] gives CUSTOM,
        /// while an empty list returns null.
        /// </summary>
        private string MainMenuAlias(IEnumerable<XElement> aliases)
        {
            if (!aliases.Any()) return null;

            // The POP prefix is tested on the upper-cased text, so pop12 counts and parses to 12,
            // but the returned value keeps its original case. Text after the prefix that is empty
            // or not a number throws FormatException and is skipped. A number too large for int
            // throws OverflowException, which is not caught here.
            foreach (var alias in aliases.Where(x => x.Value.ToUpper().StartsWith("POP")))
            {
                int val;
                try
                {
                    val = int.Parse(alias.Value.Substring(3));
                }
                catch (FormatException)
                {
                    continue;
                }

                if (val > 0 && val < 500)
                {
                    return alias.Value;
                }
            }

            if (this.ShortcutMenuAlias(aliases) != null) return null;

            return aliases.First().Value;
        }

        private string ShortcutMenuAlias(IEnumerable<XElement> aliases)
        {
            // Applies the same prefix test and parsing as MainMenuAlias, OverflowException
            // included, and returns the first alias in document order that falls in the shortcut
            // range, or null if none does.
            foreach (var alias in aliases.Where(x => x.Value.ToUpper().StartsWith("POP")))
            {
                int val;
                try
                {
                    val = int.Parse(alias.Value.Substring(3));
                }
                catch (FormatException)
                {
                    continue;
                }

                // Shortcut range: n from 500 to 999, or n == 0. For example, "POP0" and "POP999"
                // match, while "POP1000" does not.
                if (val > 499 && val < 1000 || val == 0)
                {
                    return alias.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds one Menu whose Name child is required and is passed through
        /// RegexHelper.GetDisplayName. Having any Alias child is what makes the menu top level.
        /// PopMenuItem children become MenuItem entries and PopMenuRef children become MenuRef
        /// entries, in document order, and other children are ignored.
        /// </summary>
        private Menu ReadMenu(XElement element, CustomizationFile file)
        {
            this._logger.Info("Read menu with UID: {0}", element.Attribute("UID").Value);
            var menu = new Menu(element.Attribute("UID").Value)
            {
                DisplayName =
                    RegexHelper.GetDisplayName(element.Element("Name").Value)
            };

            if (element.Elements("Alias").Any())
            {
                menu.IsTopLevel = true;
                this._logger.Info("Top level menu");
            }
            else
            {
                this._logger.Info("Submenu");
            }

            foreach (var item in element.Elements())
            {
                if (item.Name == "PopMenuItem")
                {
                    // Only PopMenuItem tolerates a missing UID, skipping that item with a warning;
                    // items that do have a UID must still carry IsSeparator.
                    var uid = item.Attribute("UID");
                    if (uid == null)
                    {
                        this._logger.Warn("Missing UID attribute: {0}", item);
                        continue;
                    }

                    var menuItem = new MenuItem(uid.Value)
                    {
                        IsSeparator =
                            (item.Attribute("IsSeparator").Value
                             == "true")
                    };
                    this._logger.Info("Added menu item with UID: {0}", uid.Value);

                    if (!menuItem.IsSeparator)
                    {
                        // A non-separator item takes its display text from NameRef through the
                        // same RegexHelper call used for menu names, and it links to a command
                        // just as a toolbar button does.
                        var nameRef = item.Element("NameRef");
                        if (nameRef != null)
                        {
                            menuItem.DisplayName = RegexHelper.GetDisplayName(nameRef.Value);
                        }

                        var menuItemRef = item.Element("MenuItem");
                        if (menuItemRef != null)
                        {
                            var command = menuItemRef.Element("MacroRef");

                            if (command != null)
                            {
                                var intername = command.Attribute("MenuMacroID").Value;
                                var tool = file.Tools.FirstOrDefault(x => x.Uid.Equals(intername, StringComparison.OrdinalIgnoreCase));
                                if (tool != null)
                                {
                                    menuItem.Intername = tool.Intername;
                                    this._logger.Info(
                                        "Linked with command with intername={0}",
                                        intername);
                                }
                                else
                                {
                                    this._logger.Warn("Command with Intername={0} not found", intername);
                                }
                            }
                            else
                            {
                                this._logger.Warn("Missing MacroRef element");
                            }
                        }
                    }
                    else this._logger.Info("Menu item is separator");

                    menu.Items.Add(menuItem);
                    this._logger.Info("");
                }

                if (item.Name == "PopMenuRef")
                {
                    this._logger.Info("Added menu reference with UID: {0}", item.Attribute("UID").Value);
                    var menuRef = new MenuRef(item.Attribute("UID").Value);

                    // The referenced menu is looked up among sibling PopMenu elements whose UID
                    // equals pUID, ignoring case, only to copy its Name text as is, without
                    // RegexHelper. MenuReference is set to pUID whether or not that sibling is
                    // found.
                    var parent = element.Parent;
                    if (parent != null)
                    {
                        var menuElement = parent.Elements("PopMenu").FirstOrDefault(x => x.Attribute("UID").Value.Equals(item.Attribute("pUID").Value, StringComparison.OrdinalIgnoreCase));
                        if (menuElement != null)
                        {
                            var nameElement = menuElement.Element("Name");
                            if (nameElement != null) menuRef.DisplayName = nameElement.Value;
                        }
                    }

                    menuRef.MenuReference = item.Attribute("pUID").Value;
                    this._logger.Info("Linked with menu with UID: {0}", item.Attribute("pUID").Value);
                    menu.Items.Add(menuRef);
                    this._logger.Info("");
                }
            }

            return menu;
        }

        /// <summary>
        /// Reads every MenuAccelerator in AcceleratorRoot.cui into an Accelerator with a shortcut
        /// string and a command Intername. The Accelerator, KeyCombo, MenuItem and MacroRef
        /// elements and the attributes used are all required here, and any missing one throws and
        /// aborts ReadFile.
        /// </summary>
        private void ReadAccelerators(ZipEntry entry, CustomizationFile file)
        {
            if (entry == null)
            {
                this._logger.Warn("Missing file AcceleratorRoot.cui");
                return;
            }

            using (var stream = new MemoryStream())
            {
                entry.Extract(stream);
                stream.Position = 0;

                using (var reader = new StreamReader(stream))
                {
                    var fileContent = reader.ReadToEnd();

                    var doc = XDocument.Parse(fileContent);

                    foreach (var item in doc.Descendants("MenuAccelerator"))
                    {
                        this._logger.Info("Read accelerator with UID: {0}", item.Attribute("UID").Value);
                        var accelerator = new Models.Accelerators.Accelerator(
                            item.Attribute("UID").Value);
                        var acceleratorElement = item.Element("Accelerator");
                        var keycombo = acceleratorElement.Element("KeyCombo");
                        // The shortcut is accKeys, a plus sign, and then VirtualChar when
                        // bUseVirtual is exactly "true", or AccelChar otherwise. For example,
                        // accKeys CONTROL, bUseVirtual false and AccelChar S give CONTROL+S.
                        accelerator.Shortcut = string.Format(
                            "{0}+{1}",
                            keycombo.Attribute("accKeys").Value,
                            keycombo.Attribute("bUseVirtual").Value == "true"
                                ? keycombo.Attribute("VirtualChar").Value
                                : keycombo.Attribute("AccelChar").Value);
                        var menuItem = acceleratorElement.Element("MenuItem");
                        var menuMacro = menuItem.Element("MacroRef");
                        // The MacroRef ID is matched against command UIDs, as for buttons and
                        // menu items, and the raw ID is kept only when no command matches.
                        var intername = menuMacro.Attribute("MenuMacroID").Value;
                        var tool = file.Tools.FirstOrDefault(x => x.Uid.Equals(intername, StringComparison.OrdinalIgnoreCase));
                        if (tool == null) this._logger.Warn("Command with Intername={0} not found", intername);
                        accelerator.Intername = tool != null ? tool.Intername : intername;

                        file.Accelerators.Add(accelerator);
                        this._logger.Info("");
                    }
                }
            }
        }
    }
}
