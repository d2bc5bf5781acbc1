/*
 * Menu entry holding the Intername of a linked command, or marked as a separator; Intername starts
 * empty.
 */
namespace NCCustomizer.Core.Models.Menus
{
    public class MenuItem : MenuItemBase
    {
        public MenuItem(string uid)
            : base(uid)
        {
            Intername = string.Empty;
            IsSeparator = false;
        }

        public string Intername { get; set; }

        public bool IsSeparator { get; set; }
    }
}
