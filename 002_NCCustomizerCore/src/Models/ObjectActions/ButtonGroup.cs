/*
 * Models a named group of button items, identified by the uid from the base class.
 */
namespace NCCustomizer.Core.Models.ObjectActions
{
    using System.Collections.ObjectModel;

    public class ButtonGroup : CustomizationElement
    {
        /// <summary>
        /// Readonly and exposed without a setter, so callers edit the list in place and
        /// ObservableCollection change notifications go to whoever subscribed.
        /// </summary>
        private readonly ObservableCollection<ButtonItem> _items;

        public ButtonGroup(string uid) : base(uid)
        {
            Name = string.Empty;
            this._items = new ObservableCollection<ButtonItem>();
        }

        public string Name { get; set; }

        public ObservableCollection<ButtonItem> Items
        {
            get { return this._items; }
        }
    }
}
