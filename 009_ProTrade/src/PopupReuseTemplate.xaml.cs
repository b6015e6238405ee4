/*
 * Defines a plain data class that pairs a heading text with an integer position.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Net.NetworkInformation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public class PopupTemplate
    {
        public string heading
        {
            get;
            set;
        }

        /// <summary>
        /// No range check here, so negative values are accepted.
        /// </summary>
        public int position
        {
            get;
            set;
        }
    }
}
