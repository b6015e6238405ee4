/*
 * A title/value row of an HSTableView's LoadModel: the derived cell hands over its labels (and
 * the columns of the second and third pair), and the row it is bound to fills them.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public class HSTModelBaseCell : HSCell
    {
        public Label _TitleLabel;
        public Label _ValueLabel;
        public Label _TitleLabel2;
        public Label _ValueLabel2;
        public Label _TitleLabel3;
        public Label _ValueLabel3;
        public ColumnDefinition _Col2;
        public ColumnDefinition _Col3;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is HSTModelRow row)
            {
                row.Fill(this);
            }
        }

        public override void RemoveBinding()
        {
        }
    }

    /// <summary>
    /// One row of LoadModel: a cell configuration and the model its property names are read from.
    /// </summary>
    public class HSTModelRow
    {
        private readonly object model;
        private readonly HSTableCellConfigModel config;
        private readonly bool multiColumn;
        private readonly Action<HSTModelBaseCell, HSTableCellConfigModel, object> callback;

        public HSTModelRow(object model, HSTableCellConfigModel config, bool multiColumn, Action<HSTModelBaseCell, HSTableCellConfigModel, object> callback)
        {
            this.model = model;
            this.config = config;
            this.multiColumn = multiColumn;
            this.callback = callback;
        }

        internal void Fill(HSTModelBaseCell cell)
        {
            FillPair(cell._TitleLabel, cell._ValueLabel, null, config.Title, config.PropertyName);
            FillPair(cell._TitleLabel2, cell._ValueLabel2, cell._Col2, multiColumn ? config.Title2 : null, multiColumn ? config.PropertyName2 : null);
            FillPair(cell._TitleLabel3, cell._ValueLabel3, cell._Col3, multiColumn ? config.Title3 : null, multiColumn ? config.PropertyName3 : null);
            if (callback != null && config.DoCallback)
            {
                callback(cell, config, model);
            }
        }

        private void FillPair(Label titleLabel, Label valueLabel, ColumnDefinition column, string title, string propertyName)
        {
            bool used = !string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(propertyName);
            if (column != null)
            {
                column.Width = used ? new GridLength(1, GridUnitType.Star) : new GridLength(0);
            }
            if (titleLabel != null)
            {
                titleLabel.Text = title;
            }
            if (valueLabel != null)
            {
                valueLabel.Text = ValueText(propertyName);
            }
        }

        private string ValueText(string propertyName)
        {
            if (model == null || string.IsNullOrEmpty(propertyName))
            {
                return "";
            }
            object value = model;
            foreach (string name in propertyName.Split('.'))
            {
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            }
            return value == null ? "" : string.Format(config.Formatter ?? "{0}", value);
        }
    }
}
