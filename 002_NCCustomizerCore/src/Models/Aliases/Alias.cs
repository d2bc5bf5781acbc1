/*
 * Models an alias element: a uid inherited from the base class plus settable internal-name and
 * name strings.
 */
namespace NCCustomizer.Core.Models.Aliases
{
    public class Alias : CustomizationElement
    {
        public Alias(string uid, string intername, string name) : base(uid)
        {
            Intername = intername;
            Name = name;
        }

        /// <summary>
        /// Both strings default to empty, not null.
        /// </summary>
        public Alias(string uid)
            : this(uid, string.Empty, string.Empty)
        {
        }

        public string Intername { get; set; }

        public string Name { get; set; }
    }
}
