using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// One slice of a pie chart: its label, value, colour, name and value text.
    /// </summary>
    public class PieChartData
    {
        public PieChartData(string xBinding, double yBinding, Color color, string name, string valueText)
        {
            XBinding = xBinding;
            YBinding = yBinding;
            Color = color;
            Name = name;
            ValueText = valueText;
        }

        public string XBinding { get; set; }
        public double YBinding { get; set; }
        public Color Color { get; set; }
        public string Name { get; set; }
        public string ValueText { get; set; }
    }
}
