/*
 * Abstract base for tool models such as commands and controls, adding Category, Intername and
 * LocalName strings, all initially empty, to the uid passed to CustomizationElement.
 */
using System.ComponentModel;

namespace NCCustomizer.Core.Models.Tools
{
    public abstract class ToolBase : CustomizationElement
    {
        protected ToolBase(string uid)
            : base(uid)
        {
            this.Category = string.Empty;
            this.Intername = string.Empty;
            this.LocalName = string.Empty;
        }

        public string Category { get; set; }

        public string Intername { get; set; }

        public string LocalName { get; set; }
    }
}
