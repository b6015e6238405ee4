/*
 * An HSTableView whose rows open a context menu: a tap on a row shows the loaded menu options
 * inside that row (the listener may hide some first) and closes any other open menu; picking an
 * option closes the menu and tells the listener. With the context menu off, a tap selects the row
 * as in HSTableView.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    public class ExpandableHSTableView<T1, T2> : HSTableView<T1, T2>
    {
        public bool IsContextMenuEnabled = true;

        private ExpandableHSTableViewListener<T1> expListener;
        private readonly List<ExpandableHSCell> cells = new List<ExpandableHSCell>();
        private List<MenuOption> menuOptions;
        private int menuHeight = -1;
        private ExpandableContextMenu openMenu;
        private object openItem;

        public ExpandableHSTableView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }

        public ExpandableHSTableViewListener<T1> ExpListener
        {
            get { return expListener; }
            set
            {
                expListener = value;
                listener = value;
            }
        }

        /// <summary>
        /// height is the menu's height; -1 lets it size itself.
        /// </summary>
        public void LoadMenu(List<MenuOption> options, int height = -1)
        {
            menuOptions = options;
            menuHeight = height;
        }

        public void SetDraggableEnabled(bool enabled)
        {
            listView.isDraggableEnabled = enabled;
        }

        public void SetRetryMessageLabelText(string text)
        {
            SetInfoLabelText(text);
            infoLabel.IsVisible = false;
        }

        public void HideExpandableMenu()
        {
            if (openMenu != null)
            {
                (openMenu.Parent as Layout<View>)?.Children.Remove(openMenu);
                openMenu = null;
                openItem = null;
            }
        }

        protected override object CreateCell()
        {
            object cell = base.CreateCell();
            if (cell is ExpandableHSCell expandableCell)
            {
                cells.Add(expandableCell);
            }
            return cell;
        }

        protected override void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!IsContextMenuEnabled || menuOptions == null || !(e.Item is T1 item))
            {
                base.OnItemTapped(sender, e);
                return;
            }
            listView.SelectedItem = null;
            bool wasOpen = openItem == e.Item;
            HideExpandableMenu();
            if (wasOpen)
            {
                return;
            }
            ExpandableHSCell cell = cells.Find(c => c.BindingContext == e.Item);
            if (cell == null)
            {
                return;
            }
            var menu = new ExpandableContextMenu(menuOptions, menuHeight);
            menu.OptionSelected += (option, index) =>
            {
                HideExpandableMenu();
                expListener?.OnMenuItemSelected(option, index, item, menu);
            };
            expListener?.OnExpandableContextMenuDraw(menu, item);
            cell.AttachContextMenu(menu);
            openMenu = menu;
            openItem = e.Item;
            cell.ForceUpdateSize();
        }
    }
}
