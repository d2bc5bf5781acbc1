/*
 * Toolbar item that hosts a window, described by window class and name strings plus a width. Text
 * fields start empty, Width at zero and FixedWidth false.
 */
namespace NCCustomizer.Core.Models.Toolbars
{
    public class ToolbarControl : ToolbarItemBase
    {
        public ToolbarControl(string uid)
            : base(uid)
        {
            this.Intername = string.Empty;
            this.ClassName = string.Empty;
            this.WindowName = string.Empty;
            this.Width = 0;
            this.FixedWidth = false;
        }

        public string Intername { get; set; }

        public string ClassName { get; set; }

        public string WindowName { get; set; }

        public int Width { get; set; }

        public bool FixedWidth { get; set; }
    }
}
