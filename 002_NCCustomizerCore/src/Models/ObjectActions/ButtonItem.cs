/*
 * A button entry identified by uid, with an internal name that starts empty.
 */
namespace NCCustomizer.Core.Models.ObjectActions
{
    public class ButtonItem : CustomizationElement
    {
        public ButtonItem(string uid) : base(uid)
        {
            Intername = string.Empty;
        }

        public string Intername { get; set; }
    }
}
