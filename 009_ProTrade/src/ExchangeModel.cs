/*
 * Holds display state for one exchange entry in a bound view: five text values, a background
 * colour and five visibility flags. Every setter stores its value and then calls OnPropertyChanged
 * with the property's own name, with no check for an unchanged value, so even reassigning the same
 * value notifies.
 */
using System;
using Xamarin.Forms;
namespace ProTrade
{
    public class ExchangeModel : BaseViewModel
    {
        /// <summary>
        /// The bool fields start false, so every flagged element stays hidden until its property is
        /// set to true; the string fields start null.
        /// </summary>
        private string name;
        private string type;
        private string link;
        private string fname;
        private string heading;
        private Color backcolor;        
        private bool isIconVisible;
        private bool isLinkIconVisible;
        private bool isFNameVisible;
        private bool isExchangeInfoLabelVisible;
        private bool isDataLayoutVisible;

        /// <summary>
        /// The string literal passed to OnPropertyChanged in this and every setter below must equal
        /// the property name exactly; renaming a property without changing its literal leaves the
        /// notification naming the old one.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public string FName
        {
            get { return fname; }
            set
            {
                fname = value;
                OnPropertyChanged("FName");
            }
        }
        public string Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged("Type");
            }
        }

        public string Link
        {
            get { return link; }
            set
            {
                link = value;
                OnPropertyChanged("Link");
            }
        }


        public string Heading
        {
            get { return heading; }
            set
            {
                heading = value;
                OnPropertyChanged("Heading");
            }
        }
        /// <summary>
        /// Holds the default Color value until a caller assigns one.
        /// </summary>
        public Color BackColor
        {
            get => backcolor;
            set
            {
                backcolor = value;
                OnPropertyChanged("BackColor");
            }
        }

        public bool IsIconVisible
        {
            get => isIconVisible;
            set
            {
                isIconVisible = value;
                OnPropertyChanged("IsIconVisible");
            }
        }

        public bool IsLinkIconVisible
        {
            get => isLinkIconVisible;
            set
            {
                isLinkIconVisible = value;
                OnPropertyChanged("IsLinkIconVisible");
            }
        }

        public bool IsFNameVisible
        {
            get => isFNameVisible;
            set
            {
                isFNameVisible = value;
                OnPropertyChanged("IsFNameVisible");
            }
        }

        public bool IsExchangeInfoLabelVisible
        {
            get => isExchangeInfoLabelVisible;
            set
            {
                isExchangeInfoLabelVisible = value;
                OnPropertyChanged("IsExchangeInfoLabelVisible");
            }
        }
        
        /// <summary>
        /// Each flag is independent: setting this one changes no other visibility flag.
        /// </summary>
        public bool IsDataLayoutVisible
        {
            get => isDataLayoutVisible;
            set
            {
                isDataLayoutVisible = value;
                OnPropertyChanged("IsDataLayoutVisible");
            }
        }
    }
}
