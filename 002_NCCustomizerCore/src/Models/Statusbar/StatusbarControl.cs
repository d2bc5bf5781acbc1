/*
 * Status bar entry that hosts a window, described by a numeric Id and window class and name
 * strings, all text starting empty.
 */
using System;

namespace NCCustomizer.Core.Models.Statusbar
{
    public class StatusbarControl : StatusbarItemBase
    {
        public StatusbarControl(string uid)
            : base(uid)
        {
            // Id starts at -1 until a caller assigns one.
            this.Id = -1;
            this.ClassName = String.Empty;
            this.WindowName = String.Empty;
            this.Intername = string.Empty;
        }

        public int Id { get; set; }


        public string ClassName { get; set; }

        public string WindowName { get; set; }

        public string Intername { get; set; }
    }
}
