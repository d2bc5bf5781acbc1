/*
 * Models one menu: a UID, an Intername, a DisplayName, a top-level flag and an ordered list of
 * entries that may mix MenuItem, MenuRef and CustomMenuItem. The strings start empty rather than
 * null, and IsTopLevel starts false.
 */
namespace NCCustomizer.Core.Models.Menus
{
    #region

    using System.Collections.ObjectModel;

    #endregion

    public class Menu : CustomizationElement
    {
        private readonly ObservableCollection<MenuItemBase> _items;

        public Menu(string uid)
            : base(uid)
        {
            Intername = string.Empty;
            DisplayName = string.Empty;
            IsTopLevel = false;
            _items = new ObservableCollection<MenuItemBase>();
        }


        public string Intername { get; set; }

        public string DisplayName { get; set; }

        public bool IsTopLevel { get; set; }

        public ObservableCollection<MenuItemBase> Items
        {
            get { return _items; }
        }
    }
}
