/*
 * The drawer menu: one row per section of the menu json ("menuItems", each with identifier, name,
 * option and an optional childList). A section with children opens and closes them; any other row
 * hands its option to the listner.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class ExpandableListView : ContentView
    {
        private readonly StackLayout rowsLayout = new StackLayout { Spacing = 0 };
        private readonly List<JObject> sections = new List<JObject>();
        private readonly List<StackLayout> childLayouts = new List<StackLayout>();

        public ExpandableListListner listner { get; set; }

        public ExpandableListView()
        {
            Content = new ScrollView { Content = rowsLayout };
        }

        /// <summary>
        /// json is either one menu ({"menuItems":[...]}) or the menu per idiom ("mobile"/"tablet").
        /// When isExpanded is set, sections with children start open.
        /// </summary>
        public void loadData(JObject json, bool isTablet, bool isExpanded)
        {
            JObject menu = json;
            if (menu.GetValue("menuItems") == null)
            {
                menu = (JObject)json.GetValue(isTablet || Device.Idiom != TargetIdiom.Phone ? "tablet" : "mobile");
            }
            sections.Clear();
            childLayouts.Clear();
            rowsLayout.Children.Clear();
            foreach (JObject section in (JArray)menu.GetValue("menuItems"))
            {
                int sectionIndex = sections.Count;
                sections.Add(section);
                JArray children = section.GetValue("childList") as JArray;
                StackLayout childLayout = new StackLayout { Spacing = 0, IsVisible = isExpanded };
                childLayouts.Add(childLayout);
                rowsLayout.Children.Add(CreateRow(section, 10, "SlideMenuHeaderTextColor", () =>
                {
                    if (children != null && children.Count > 0)
                    {
                        childLayout.IsVisible = !childLayout.IsVisible;
                    }
                    else
                    {
                        listner?.ExpandListViewSectionSelected(sectionIndex, section.GetValue("option"));
                    }
                }));
                if (children != null)
                {
                    for (int i = 0; i < children.Count; i++)
                    {
                        int itemIndex = i;
                        JObject child = (JObject)children[i];
                        childLayout.Children.Add(CreateRow(child, 30, "SlideSubMenuTextColor", () => listner?.ExpandListViewItemSelected(sectionIndex, itemIndex, child.GetValue("option"))));
                    }
                    rowsLayout.Children.Add(childLayout);
                }
            }
        }

        /// <summary>
        /// Selects a row by identifier as a tap would: the section itself when itemId is empty,
        /// else its child of that identifier.
        /// </summary>
        public void SelectItem(string sectionId, string itemId = null)
        {
            int sectionIndex = sections.FindIndex(s => sectionId.Equals(s.GetValue("identifier")?.ToString()));
            if (sectionIndex < 0 || listner == null)
            {
                return;
            }
            JObject section = sections[sectionIndex];
            JArray children = section.GetValue("childList") as JArray;
            if (string.IsNullOrEmpty(itemId) || children == null)
            {
                listner.ExpandListViewSectionSelected(sectionIndex, section.GetValue("option"));
                return;
            }
            for (int i = 0; i < children.Count; i++)
            {
                if (itemId.Equals(children[i]["identifier"]?.ToString()))
                {
                    childLayouts[sectionIndex].IsVisible = true;
                    listner.ExpandListViewItemSelected(sectionIndex, i, children[i]["option"]);
                    return;
                }
            }
        }

        private View CreateRow(JObject item, double indent, string colorKey, System.Action tapped)
        {
            Label label = new Label
            {
                Text = item.GetValue("name")?.ToString(),
                Padding = new Thickness(indent, 10, 10, 10)
            };
            label.SetDynamicResource(Label.TextColorProperty, colorKey);
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => tapped();
            label.GestureRecognizers.Add(tap);
            return label;
        }
    }
}
