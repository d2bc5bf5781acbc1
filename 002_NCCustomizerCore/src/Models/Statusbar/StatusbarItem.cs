/*
 * Status bar entry holding Intername and LbMenu strings, both initially empty, or acting as a
 * separator when IsSeparator is set.
 */
namespace NCCustomizer.Core.Models.Statusbar
{
    public class StatusbarItem : StatusbarItemBase
    {
        public StatusbarItem(string uid)
            : base(uid)
        {
            this.Intername = string.Empty;
            this.LbMenu = string.Empty;
            this.IsSeparator = false;
        }

        public string Intername { get; set; }

        public string LbMenu { get; set; }

        public bool IsSeparator { get; set; }
    }
}
