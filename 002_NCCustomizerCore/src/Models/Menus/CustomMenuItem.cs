/*
 * Menu entry carrying a CustomId, which starts at 0, and an Icon string, which starts empty.
 */
namespace NCCustomizer.Core.Models.Menus
{
    public class CustomMenuItem : MenuItemBase
    {
        public CustomMenuItem(string uid)
            : base(uid)
        {
            CustomId = 0;
            Icon = string.Empty;
        }

        public int CustomId { get; set; }

        public string Icon { get; set; }
    }
}
