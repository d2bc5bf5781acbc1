/*
 * Status bar entry whose window class is always "PropertyWnd", with a settable window name, Id,
 * width and FixedWidth flag.
 */
namespace NCCustomizer.Core.Models.Statusbar
{
    public class StatusbarProperty : StatusbarItemBase
    {
        /// <summary>
        /// Protected, so instances come only through derived classes; Id starts at -1 and Width at
        /// 0.
        /// </summary>
        protected StatusbarProperty(string uid)
            : base(uid)
        {
            this.Id = -1;
            this.WindowName = string.Empty;
            this.Width = 0;
            this.FixedWidth = false;
        }

        public int Id { get; set; }

        public string ClassName
        {
            get { return "PropertyWnd"; }
        }

        public string WindowName { get; set; }

        public int Width { get; set; }

        public bool FixedWidth { get; set; }
    }
}
