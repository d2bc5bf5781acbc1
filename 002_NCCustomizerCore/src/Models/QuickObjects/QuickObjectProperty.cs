/*
 * A leaf property in the quick object tree: a uid, a name and a checked flag that starts false.
 */
namespace NCCustomizer.Core.Models.QuickObjects
{
    public class QuickObjectProperty : CustomizationElement
    {
        public QuickObjectProperty(string uid) : base(uid)
        {
            Name = string.Empty;
            IsChecked = false;
        }

        public string Name { get; set; }

        public bool IsChecked { get; set; }
    }
}
