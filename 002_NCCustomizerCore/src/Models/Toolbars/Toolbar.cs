/*
 * Toolbar model holding its naming, visibility, docked position with Row and Pos, text-label mode
 * and an ordered list of item models. A new toolbar is hidden, floating, not top level and placed
 * at row 0, position 0.
 */
using System.Collections.ObjectModel;

namespace NCCustomizer.Core.Models.Toolbars
{
    public class Toolbar : CustomizationElement
    {
        public Toolbar(string uid)
            : base(uid)
        {
            this.Intername = string.Empty;
            this.DisplayName = string.Empty;
            this.IsVisible = false;
            this.Position = ToolbarPosition.Float;
            this.Row = 0;
            this.Pos = 0;
            this.ShowTextLabels = false;
            this.IsTopLevel = false;
            this._items = new ObservableCollection<ToolbarItemBase>();
        }

        public string Intername { get; set; }

        public string DisplayName { get; set; }

        public bool IsVisible { get; set; }

        /// <summary>
        /// Float is the first member, so a default ToolbarPosition value is also Float.
        /// </summary>
        public enum ToolbarPosition
        {
            Float,
            Left,
            Top,
            Right,
            Bottom
        }

        public ToolbarPosition Position { get; set; }

        public int Row { get; set; }

        public int Pos { get; set; }

        public bool ShowTextLabels { get; set; }

        public bool IsTopLevel { get; set; }

        /// <summary>
        /// Created once in the constructor and never replaced; callers change the toolbar's
        /// contents through Items, which raises a notification for each change.
        /// </summary>
        private readonly ObservableCollection<ToolbarItemBase> _items;
        public ObservableCollection<ToolbarItemBase> Items
        {
            get { return this._items; }
        }
    }
}
