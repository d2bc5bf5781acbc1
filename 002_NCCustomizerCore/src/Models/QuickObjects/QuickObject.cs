/*
 * Models a quick object as the root of a three-level tree: the object holds property categories,
 * each category holds properties, and each property carries a checked flag.
 */
namespace NCCustomizer.Core.Models.QuickObjects
{
    using System.Collections.ObjectModel;

    public class QuickObject : CustomizationElement
    {
        private readonly ObservableCollection<QuickObjectPropertyCategory> _categories;

        /// <summary>
        /// Name and ClassName default to empty strings, and the category list starts empty.
        /// </summary>
        public QuickObject(string uid) : base(uid)
        {
            Name = string.Empty;
            ClassName = string.Empty;
            this._categories = new ObservableCollection<QuickObjectPropertyCategory>();
        }

        public string Name { get; set; }

        public string ClassName { get; set; }

        public ObservableCollection<QuickObjectPropertyCategory> Categories
        {
            get { return this._categories; }
        }
    }
}
