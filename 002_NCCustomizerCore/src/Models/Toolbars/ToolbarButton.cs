/*
 * Toolbar item carrying an Intername string, or standing as a separator when IsSeparator is true;
 * it starts as a non-separator.
 */
namespace NCCustomizer.Core.Models.Toolbars
{
    public class ToolbarButton : ToolbarItemBase
    {
        public ToolbarButton(string uid)
            : base(uid)
        {
            this.Intername = string.Empty;
            this.IsSeparator = false;
        }

        public string Intername { get; set; }

        public bool IsSeparator { get; set; }
    }
}
