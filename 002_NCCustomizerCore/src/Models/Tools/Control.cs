/*
 * Tool model for a window-hosting control, described by window class and name strings, a Width
 * starting at 0 and a FixedWidth flag starting false.
 */
namespace NCCustomizer.Core.Models.Tools
{
    public class Control : ToolBase
    {
        public Control(string uid)
            : base(uid)
        {
            this.ClassName = string.Empty;
            this.WindowName = string.Empty;
            this.Width = 0;
            this.FixedWidth = false;
        }

        public string ClassName { get; set; }

        public string WindowName { get; set; }

        public int Width { get; set; }

        public bool FixedWidth { get; set; }
    }
}
