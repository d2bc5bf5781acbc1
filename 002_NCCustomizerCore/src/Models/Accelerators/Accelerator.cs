/*
 * Models an accelerator as a customization element pairing an internal name with a shortcut
 * string, both settable after construction.
 */
namespace NCCustomizer.Core.Models.Accelerators
{
    public class Accelerator : CustomizationElement
    {
        public Accelerator(string uid, string intername, string shortcut)
            : base(uid)
        {
            Intername = intername;
            Shortcut = shortcut;
        }

        /// <summary>
        /// The uid-only form starts both strings empty rather than null.
        /// </summary>
        public Accelerator(string uid)
            : this(uid, string.Empty, string.Empty)
        {
        }

        public string Intername { get; set; }

        public string Shortcut { get; set; }
    }
}
