/*
 * Turns a JSON description into a one-row grid of coloured boxes. Each bardata entry adds a
 * star-sized column from its value and fills it with a BoxView painted in its colour. The row
 * height comes from the optional height field, or is 5 when that field is absent.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class ProgressBarPage : ContentView
    {
        public void DrowProgressBar(String data)
        {
            string strHeight = null;
            var grid = new Grid()
            {
                ColumnSpacing = 0
            };

            JObject studentObj = JObject.Parse(data);
          
            JObject jsonObectresult = studentObj;
            JArray jsonObectBarData = (JArray)jsonObectresult["bardata"];

            // A missing height key leaves strHeight null, and that null later selects the default
            // row height.
            if (jsonObectresult["height"] != null)
            {

                strHeight = jsonObectresult["height"].ToString();
           
            }
            for (int i = 0; i < jsonObectBarData.Count; i++)
            {
                // Star widths are shared out in proportion, so values 1 and 3 give the columns one
                // quarter and three quarters of the width.
                grid.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength((double)jsonObectBarData[i]["value"], GridUnitType.Star)
                });
            

                grid.Children.Add(new BoxView { BackgroundColor = Color.FromHex(jsonObectBarData[i]["color"].ToString()) }, i, 0);
           
                Content = grid;

            }

            if (strHeight != null)
            {
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(int.Parse(strHeight)) });
            }
            else {
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(5) });
            }
        }
    }
}
