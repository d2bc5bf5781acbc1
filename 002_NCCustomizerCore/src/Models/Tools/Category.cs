/*
 * Models a tool category holding commands; unlike the other models it does not derive from
 * CustomizationElement, and its Uid is settable.
 */
namespace NCCustomizer.Core.Models.Tools
{
    using System.Collections.ObjectModel;

    public class Category
    {
        private readonly ObservableCollection<Command> _commands;

        public Category(string uid, string name)
        {
            Uid = uid;
            Name = name;
            this._commands = new ObservableCollection<Command>();
        }

        /// <summary>
        /// The parameterless form gives an empty uid and name, with an empty command list.
        /// </summary>
        public Category()
            : this(string.Empty, string.Empty)
        {
        }

        public string Uid { get; set; }

        public string Name { get; set; }

        public ObservableCollection<Command> Commands
        {
            get { return this._commands; }
        }
    }
}
