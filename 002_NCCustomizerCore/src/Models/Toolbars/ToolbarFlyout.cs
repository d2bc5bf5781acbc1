/*
 * Toolbar item that points to another toolbar through a ToolbarReference string, empty until
 * assigned.
 */
namespace NCCustomizer.Core.Models.Toolbars
{
    public class ToolbarFlyout : ToolbarItemBase
    {
        public ToolbarFlyout(string uid)
            : base(uid)
        {
            this.ToolbarReference = string.Empty;
        }

        public string ToolbarReference { get; set; }
    }
}
