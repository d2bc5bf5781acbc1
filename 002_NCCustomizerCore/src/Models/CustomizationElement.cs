/*
 * Base for the customization models, holding a uid fixed at construction; subclasses pass it
 * through base(uid) and it is read-only afterwards.
 */
namespace NCCustomizer.Core.Models
{
    public abstract class CustomizationElement
    {
        private readonly string _uid;

        protected CustomizationElement(string uid)
        {
            this._uid = uid;
        }

        public string Uid
        {
            get { return this._uid; }
        }
    }
}
