/*
 * Models an object action: a uid, a name, four more string settings, and an owned collection of
 * button groups, forming the top of an ObjectAction, ButtonGroup, ButtonItem tree.
 */
namespace NCCustomizer.Core.Models.ObjectActions
{
    using System.Collections.ObjectModel;

    public class ObjectAction : CustomizationElement
    {
        private readonly ObservableCollection<ButtonGroup> _buttonGroups;

        /// <summary>
        /// All strings start empty rather than null.
        /// </summary>
        public ObjectAction(string uid) : base(uid)
        {
            Name = string.Empty;
            RbSingle = string.Empty;
            RbMulty = string.Empty;
            DblClickSingle = string.Empty;
            DblClickMulty = string.Empty;
            // The collection instance is created once and never replaced; only its contents
            // change.
            this._buttonGroups = new ObservableCollection<ButtonGroup>();
        }

        public string Name { get; set; }

        public string RbSingle { get; set; }

        public string RbMulty { get; set; }

        public string DblClickSingle { get; set; }

        public string DblClickMulty { get; set; }

        public ObservableCollection<ButtonGroup> ButtonGroups
        {
            get { return this._buttonGroups; }
        }
    }
}
