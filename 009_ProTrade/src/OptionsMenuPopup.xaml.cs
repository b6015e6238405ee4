/*
 * Fills a list with the given strings, sizes it at 45 units per row and pushes this page onto the
 * popup stack. Tapping a row hands that row's item, holding its text and zero-based index, to the
 * listener and then pops the popup. A tap on the full-screen layer behind the frame also pops it.
 * Set the listener before any row can be tapped, and set a custom template before showOptions,
 * which is the only place it is applied.
 */
namespace ProTrade;

using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

/// <summary>
/// Initionalization for OptionsMenuPopup, which handles the popup menu over the options at top right.
/// </summary>
public partial class OptionsMenuPopup : PopupPage
{/// <summary>
    /// Option item selection events.
    /// </summary>
    public OptionsItemListener listner { get; set; }
    public bool IsPopupVisible { get; private set; }
    /// <summary>
    /// Applied only when showOptions runs, so a change made while the popup is shown takes effect
    /// at the next show.
    /// </summary>
    public DataTemplate datatemplate;
    /// <summary>
    /// One collection is reused across shows, so showOptions clears it before adding the new items.
    /// </summary>
    private ObservableCollection<DropDownDataModel> listViewData = new ObservableCollection<DropDownDataModel>();
    /// <summary>
    /// Initializes a new instance of the <see cref="OptionsMenuPopup"/> class.
    /// </summary>
    public OptionsMenuPopup()
    {
        this.InitializeComponent();
        this.listViewRef.ItemTapped += (sender, e) =>
        {
            var item = (DropDownDataModel)((ListView)sender).SelectedItem;
            if (item != null)
            {
                this.listner.itemSelected(item);
            }

            // Runs even when no item was selected, so every row tap closes the popup.
            this.HideOptions();
        };
        CloseWhenBackgroundIsClicked = true;
    }

    /// <summary>
    /// Show Popup Options
    /// </summary>
    /// <param name="listItems">List of item to be dispalyed</param>
    public async void showOptions(string[] listItems)
    {
        this.listViewData.Clear();
        if (this.datatemplate != null)
        {
            this.listViewRef.ItemTemplate = this.datatemplate;
        }

        int positionindex = 0;
        foreach (var item in listItems)
        {
            this.listViewData.Add(new DropDownDataModel { topLblString = item, position = positionindex });
            positionindex++;
        }

        // Fixed row height, so three options give a list height of 135.
        this.listViewRef.HeightRequest = (double)(this.listViewData.Count * 45);
        this.listViewRef.ItemsSource = this.listViewData;
        try
        {
            await PopupNavigation.Instance.PushAsync(this, true);
        }
        catch (Exception e)
        {
        }
    } // Display Popup options 

    /// <summary>
    /// Raised by the stack layout that covers the whole page beneath the frame.
    /// </summary>
    private async void OnFrameTapped(object sender, EventArgs e)
    {
        this.HideOptions();
    }

    /// <summary>
    /// Hide Options
    /// </summary>
    public async void HideOptions()
    {
        await PopupNavigation.PopAsync(true);
    }

    protected override bool OnBackButtonPressed()
    {
        return base.OnBackButtonPressed();
    }

    protected override bool OnBackgroundClicked()
    {
        return base.OnBackgroundClicked();
    }

    public void SetLocation(double leftMargin, double topMargin)
    {
        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
    {
        this.popupframe.HorizontalOptions = LayoutOptions.StartAndExpand;
        // The frame's right edge ends 30 units left of leftMargin, so leftMargin 300 with a frame
        // width of 130 gives a left margin of 140.
        this.popupframe.Margin = new Thickness((leftMargin - this.popupframe.Width) - 30, topMargin, 0, 0);
    });
    }

    public void SetMargin(Thickness margin)
    {
        // Replaces the XAML margin of 0,50,20,0.
        this.popupframe.Margin = margin;
    }
}
