/*
 * Common base for menu entries, adding a DisplayName that starts as an empty string.
 */
namespace NCCustomizer.Core.Models.Menus
{
    public abstract class MenuItemBase : CustomizationElement
    {
        protected MenuItemBase(string uid)
            : base(uid)
        {
            DisplayName = string.Empty;
        }

        public string DisplayName { get; set; }
    }
}
