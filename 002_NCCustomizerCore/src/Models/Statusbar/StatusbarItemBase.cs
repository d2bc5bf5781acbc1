/*
 * Abstract base for status bar items, with a numeric Style, an RSide flag, display text, a
 * description and an icon flag. Style is a plain int. Its default of 0 matches
 * StatusbarItemStyle.TextField, and the nested enum gives the named values.
 */
namespace NCCustomizer.Core.Models.Statusbar
{
    public abstract class StatusbarItemBase : CustomizationElement
    {
        protected StatusbarItemBase(string uid)
            : base(uid)
        {
            Style = 0;
            RSide = false;
            DisplayName = string.Empty;
            Description = string.Empty;
            Icon = false;
        }

        public enum StatusbarItemStyle
        {
            TextField = 0,

            Borderless = 1,

            StandardButton = 2,

            ResizeableButton = 8
        }

        public int Style { get; set; }

        public bool RSide { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public bool Icon { get; set; }
    }
}
