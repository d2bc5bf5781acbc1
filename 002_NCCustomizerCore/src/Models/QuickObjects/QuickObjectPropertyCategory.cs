/*
 * Groups quick object properties under a name, forming the middle level between QuickObject and
 * QuickObjectProperty.
 */
namespace NCCustomizer.Core.Models.QuickObjects
{
    using System.Collections.ObjectModel;

    public class QuickObjectPropertyCategory : CustomizationElement
    {
        /// <summary>
        /// Created once in the constructor with no setter, so the instance stays the same and
        /// callers add or remove properties through it.
        /// </summary>
        private readonly ObservableCollection<QuickObjectProperty> _properties;

        public QuickObjectPropertyCategory(string uid) : base(uid)
        {
            Name = string.Empty;
            this._properties = new ObservableCollection<QuickObjectProperty>();
        }

        public string Name { get; set; }

        public ObservableCollection<QuickObjectProperty> Properties
        {
            get { return this._properties; }
        }
    }
}
