/*
 * Holds the display settings for one cell: up to three title and property-name pairs, text
 * colours, font sizes, a value format and a callback flag. Every member is a plain read/write
 * property with a default, so callers set only what differs. Nothing here checks the colour
 * strings or the format pattern.
 */
namespace ProTrade
{
    public class HSTableCellConfigModel
    {
        private bool callBack;

        /// <summary>
        /// Only the second and third title/property pairs default to empty; Title and PropertyName
        /// stay null until they are set.
        /// </summary>
        public HSTableCellConfigModel()
        {
            Title2 = "";
            PropertyName2 = "";
            Title3 = "";
            PropertyName3 = "";
        }

        public string Title { get; set; }
        public string PropertyName { get; set; }
        public string Title2 { get; set; }
        public string PropertyName2 { get; set; }
        public string Title3 { get; set; }
        public string PropertyName3 { get; set; }
        public int Count { get; set; }


        public bool DoCallback
        {
            get
            {
                return callBack;
            }
            set
            {
                callBack = value;
            }
        }


        /// <summary>
        /// Colours are hex strings and default to white; both font sizes default to 15.
        /// </summary>
        private string titleColor = "#FFF";
        private string propertyColor = "#FFF";
        private double titleFontSize = 15;
        private double propertyFontSize = 15;
        /// <summary>
        /// The default "{0}" is a single-placeholder composite format, so with string.Format a
        /// value passes through as its plain string.
        /// </summary>
        private string formatter = "{0}";


        public string TitleColor
        {
            get
            {
                return titleColor;
            }
            set
            {
                titleColor = value;
            }
        }

        public string PropertyColor
        {
            get
            {
                return propertyColor;
            }
            set
            {
                propertyColor = value;
            }
        }

        public double TitleFontSize
        {
            get
            {
                return titleFontSize;
            }
            set
            {
                titleFontSize = value;
            }
        }

        public double PropertyFontSize
        {
            get
            {
                return propertyFontSize;
            }
            set
            {
                propertyFontSize = value;
            }
        }

        public string Formatter
        {
            get
            {
                return formatter;
            }
            set
            {
                formatter = value;
            }
        }
    }
}
