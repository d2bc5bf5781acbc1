/*
 * Abstract base for toolbar entries such as buttons, controls and flyouts, adding an initially
 * empty DisplayName to the uid passed on to CustomizationElement.
 */
using System.ComponentModel;
using NCCustomizer.Core.Models;

namespace NCCustomizer.Core.Models.Toolbars
{
    public abstract class ToolbarItemBase : CustomizationElement
    {
        protected ToolbarItemBase(string uid)
            : base(uid)
        {
            this.DisplayName = string.Empty;
        }

        public string DisplayName { get; set; }
    }
}
