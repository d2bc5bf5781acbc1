/*
 * Holds one customization in memory: a few header values plus one ObservableCollection per kind of
 * element, such as tools, categories, menus, toolbars, status bar items and accelerators. Each
 * collection is created once in the constructor and exposed through a getter-only property, so
 * callers fill and edit the lists in place but can never replace them or find them null.
 * CuixFileReader fills one of these step by step, starting with Tools and Categories.
 */
namespace NCCustomizer.Core.Models
{
    #region

    using System;
    using System.Collections.ObjectModel;

    using NCCustomizer.Core.Models.Accelerators;
    using NCCustomizer.Core.Models.Menus;
    using NCCustomizer.Core.Models.ObjectActions;
    using NCCustomizer.Core.Models.QuickObjects;
    using NCCustomizer.Core.Models.Statusbar;
    using NCCustomizer.Core.Models.Tools;
    using NCCustomizer.Core.Models.Toolbars;

    #endregion

    public class CustomizationFile
    {
        private readonly ObservableCollection<Accelerator> _accelerators;

        private readonly ObservableCollection<Category> _categories;

        private readonly ObservableCollection<Menu> _mainMenus;

        private readonly ObservableCollection<Menu> _popupMenus;

        private readonly ObservableCollection<StatusbarItemBase> _statusbarItems;

        private readonly ObservableCollection<ObjectAction> _objectActions;

        private readonly ObservableCollection<QuickObject> _rolloverTooltips;

        private readonly ObservableCollection<ToolBase> _tools;

        private readonly ObservableCollection<Toolbar> _toolbars;

        private readonly ObservableCollection<Aliases.Alias> _aliases;

        /// <summary>
        /// All ten lists start empty, and because the fields are readonly, a view bound to a list
        /// keeps getting its change notifications for the object's whole life.
        /// </summary>
        public CustomizationFile()
        {
            this._tools = new ObservableCollection<ToolBase>();
            this._categories = new ObservableCollection<Category>();
            this._mainMenus = new ObservableCollection<Menu>();
            this._popupMenus = new ObservableCollection<Menu>();
            this._toolbars = new ObservableCollection<Toolbar>();
            this._statusbarItems = new ObservableCollection<StatusbarItemBase>();
            this._objectActions = new ObservableCollection<ObjectAction>();
            this._rolloverTooltips = new ObservableCollection<QuickObject>();
            this._accelerators = new ObservableCollection<Accelerator>();
            this._aliases = new ObservableCollection<Aliases.Alias>();
        }

        /// <summary>
        /// The constructor sets none of the header values, so until they are assigned, Name,
        /// Description and Source are null, Version and Type are 0, and LastEdited is
        /// DateTime.MinValue.
        /// </summary>
        public string Name { get; set; }

        public int Version { get; set; }

        public int Type { get; set; }

        public string Description { get; set; }

        public string Source { get; set; }

        public DateTime LastEdited { get; set; }

        public ObservableCollection<ToolBase> Tools
        {
            get
            {
                return this._tools;
            }
        }

        /// <summary>
        /// Each command the reader creates goes into a Category's Commands and into Tools as the
        /// same object, so an edit made through either list shows in both.
        /// </summary>
        public ObservableCollection<Category> Categories
        {
            get
            {
                return this._categories;
            }
        }

        /// <summary>
        /// Main and popup menus share the Menu type; the reader chooses the list from each menu's
        /// POP aliases.
        /// </summary>
        public ObservableCollection<Menu> MainMenus
        {
            get
            {
                return this._mainMenus;
            }
        }

        public ObservableCollection<Menu> PopupMenus
        {
            get
            {
                return this._popupMenus;
            }
        }

        public ObservableCollection<Toolbar> Toolbars
        {
            get
            {
                return this._toolbars;
            }
        }

        public ObservableCollection<StatusbarItemBase> StatusbarItems
        {
            get
            {
                return this._statusbarItems;
            }
        }

        public ObservableCollection<ObjectAction> ObjectActions
        {
            get
            {
                return this._objectActions;
            }
        }

        public ObservableCollection<QuickObject> RolloverTooltips
        {
            get
            {
                return this._rolloverTooltips;
            }
        }

        public ObservableCollection<Accelerator> Accelerators
        {
            get
            {
                return this._accelerators;
            }
        }

        public ObservableCollection<Aliases.Alias> Aliases
        {
            get
            {
                return this._aliases;
            }
        }
    }
}
