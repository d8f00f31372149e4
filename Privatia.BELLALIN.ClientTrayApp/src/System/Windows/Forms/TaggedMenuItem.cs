using System;

namespace System.Windows.Forms
{
    // adds the generic "Tag" functionality to the standard MenuItem class
    class TaggedMenuItem : MenuItem
    {
        public TaggedMenuItem() { }
        public TaggedMenuItem(string text) : base(text) { }
        public TaggedMenuItem(string text, EventHandler onClick) : base(text, onClick) { }
        public TaggedMenuItem(string text, MenuItem[] items) : base(text, items) { }
        public TaggedMenuItem(string text, EventHandler onClick, Shortcut shortcut) : base(text, onClick, shortcut) { }

        public TaggedMenuItem(MenuMerge mergeType, int mergeOrder, Shortcut shortcut, string text, EventHandler onClick, EventHandler onPopup, EventHandler onSelect, MenuItem[] items)
            :base(mergeType, mergeOrder, shortcut, text, onClick, onPopup, onSelect, items) { }

        /// <summary>
        /// Base CloneMenu copies only MenuItem state, so Tag is set here to survive cloning; the
        /// new instance must be a TaggedMenuItem to hold it.
        /// </summary>
        public override MenuItem CloneMenu()
        {
            TaggedMenuItem tmi = new TaggedMenuItem();
            tmi.CloneMenu(this);
            tmi.Tag = this.Tag;
            return tmi;
        }
        public override MenuItem MergeMenu()
        {
            // The cast relies on CloneMenu always returning a TaggedMenuItem; a subclass override
            // returning otherwise would make tmi null.
            TaggedMenuItem tmi = CloneMenu() as TaggedMenuItem;
            // The clone's copies of the items are dropped, so that merging adds the items of this
            // menu once. Tag is already copied by CloneMenu; this repeats it.
            tmi.MenuItems.Clear();
            tmi.Tag = this.Tag;
            tmi.MergeMenu(this);
            return tmi;
        }
    }
}
