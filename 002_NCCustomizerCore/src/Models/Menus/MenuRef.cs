/*
 * Menu entry that points to another menu through the UID held in MenuReference.
 */
namespace NCCustomizer.Core.Models.Menus
{
    public class MenuRef : MenuItemBase
    {
        public MenuRef(string uid)
            : base(uid)
        {
            MenuReference = string.Empty;
        }

        public string MenuReference { get; set; }
    }
}
