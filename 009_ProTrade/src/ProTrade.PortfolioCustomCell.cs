/*
 * A list cell that shows a title label and a value label in two equal-width columns above a
 * 1-unit-high divider. When the binding context changes, it binds the left label to TITLE and the
 * right label to VALUE through a two-decimal CurrencyConverter. The constructor builds the layout
 * first, so both label fields are set before any binding context arrives.
 */
#pragma warning disable 1591

namespace ProTrade {
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("/Users/gitlab/builds/stBR5QL3/0/welvirix/protrade/ProTrade/Portfolio/PortfolioCustomCell.xaml")]
    public class PortfolioCustomCell : CustomCell {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label TitleLabel;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label ValueLabel;
        
        public PortfolioCustomCell() {
            this.InitializeComponent();
        }
        
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            this.SetupCell();
        }
        
        private void SetupCell() {
            PortfolioAnalysisModel cell = this.BindingContext as PortfolioAnalysisModel;
            // Bindings are applied only for a PortfolioAnalysisModel. A null or other context
            // leaves the labels' earlier bindings in place.
            if ((cell != null)) {
                this.TitleLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "TITLE");
                // A new converter is made on each context change, and SetBinding replaces the
                // label's previous Text binding.
                CurrencyConverter c = new CurrencyConverter(2);
                this.ValueLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("VALUE", converter: c));
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery() {
                        AssemblyName = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::ProTrade.PortfolioCustomCell)).Assembly.GetName(), 
                        ResourcePath = "Portfolio/PortfolioCustomCell.xaml", 
                        Instance = this})) {
                this.__InitComponentRuntime();
                return;
            }
            if (((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) 
                        && (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null))) {
                this.__InitComponentRuntime();
                return;
            }
            global::Xamarin.Forms.Xaml.DynamicResourceExtension dynamicResource;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension dynamicResource1;
            global::Xamarin.Forms.RowDefinition rowDefinition;
            global::Xamarin.Forms.ColumnDefinition columnDefinition;
            global::Xamarin.Forms.ColumnDefinition columnDefinition1;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension dynamicResource2;
            global::Xamarin.Forms.Label Primary;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension dynamicResource3;
            global::Xamarin.Forms.Label Secondary;
            global::Xamarin.Forms.Grid grid;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension dynamicResource4;
            global::Xamarin.Forms.Xaml.DynamicResourceExtension dynamicResource5;
            global::Xamarin.Forms.BoxView bv;
            global::Xamarin.Forms.StackLayout sl;
            global::Xamarin.Forms.Internals.INameScope nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this);
            if ((nameScope == null)) {
                nameScope = new global::Xamarin.Forms.Internals.NameScope();
            }
            global::Xamarin.Forms.Internals.INameScope viewcell = nameScope;
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, viewcell);
            viewcell.RegisterName("TitleLabel", Primary = new global::Xamarin.Forms.Label());
            if ((Primary.StyleId == null)) {
                Primary.StyleId = "TitleLabel";
            }
            viewcell.RegisterName("ValueLabel", Secondary = new global::Xamarin.Forms.Label());
            if ((Secondary.StyleId == null)) {
                Secondary.StyleId = "ValueLabel";
            }
            this.TitleLabel = Primary;
            this.ValueLabel = Secondary;
            sl = new global::Xamarin.Forms.StackLayout();
            sl.Spacing = 0D;
            sl.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
            sl.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            dynamicResource = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            dynamicResource.Key = "App_CellLineSpacing";
            grid = new global::Xamarin.Forms.Grid();
            ((global::Xamarin.Forms.Internals.IDynamicResourceHandler)(grid)).SetDynamicResource(global::Xamarin.Forms.Grid.RowSpacingProperty, dynamicResource.Key);
            grid.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            grid.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            dynamicResource1 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            dynamicResource1.Key = "App_OneLabelCellPadding";
            ((global::Xamarin.Forms.Internals.IDynamicResourceHandler)(grid)).SetDynamicResource(global::Xamarin.Forms.Layout.PaddingProperty, dynamicResource1.Key);
            rowDefinition = new global::Xamarin.Forms.RowDefinition();
            ((global::Xamarin.Forms.BindableObject)(rowDefinition)).SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(((global::Xamarin.Forms.BindableObject)(grid)).GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(rowDefinition);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(rowDefinition, new global::System.Uri("/Users/gitlab/builds/stBR5QL3/0/welvirix/protrade/ProTrade/Portfolio/PortfolioCustomCell.xaml;assembly=ProTrade", global::System.UriKind.RelativeOrAbsolute), 6, 6);
            columnDefinition = new global::Xamarin.Forms.ColumnDefinition();
            ((global::Xamarin.Forms.BindableObject)(columnDefinition)).SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)(((global::Xamarin.Forms.BindableObject)(grid)).GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(columnDefinition);
            columnDefinition1 = new global::Xamarin.Forms.ColumnDefinition();
            ((global::Xamarin.Forms.BindableObject)(columnDefinition1)).SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50*"));
            ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)(((global::Xamarin.Forms.BindableObject)(grid)).GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(columnDefinition1);
            ((global::Xamarin.Forms.BindableObject)(Primary)).SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Fill);
            ((global::Xamarin.Forms.BindableObject)(Primary)).SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            ((global::Xamarin.Forms.BindableObject)(Primary)).SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start"));
            ((global::Xamarin.Forms.BindableObject)(Primary)).SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            ((global::Xamarin.Forms.BindableObject)(Primary)).SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            ((global::Xamarin.Forms.BindableObject)(Primary)).SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            dynamicResource2 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            dynamicResource2.Key = "Cell_SubTitleLabelStyle";
            ((global::Xamarin.Forms.Internals.IDynamicResourceHandler)(Primary)).SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, dynamicResource2.Key);
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(grid.Children)).Add(Primary);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(Primary, new global::System.Uri("/Users/gitlab/builds/stBR5QL3/0/welvirix/protrade/ProTrade/Portfolio/PortfolioCustomCell.xaml;assembly=ProTrade", global::System.UriKind.RelativeOrAbsolute), 13, 5);
            ((global::Xamarin.Forms.BindableObject)(Secondary)).SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Fill);
            ((global::Xamarin.Forms.BindableObject)(Secondary)).SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            ((global::Xamarin.Forms.BindableObject)(Secondary)).SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End"));
            ((global::Xamarin.Forms.BindableObject)(Secondary)).SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            ((global::Xamarin.Forms.BindableObject)(Secondary)).SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            ((global::Xamarin.Forms.BindableObject)(Secondary)).SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
            dynamicResource3 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            dynamicResource3.Key = "Cell_SubTitleLabelStyle";
            ((global::Xamarin.Forms.Internals.IDynamicResourceHandler)(Secondary)).SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, dynamicResource3.Key);
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(grid.Children)).Add(Secondary);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(Secondary, new global::System.Uri("/Users/gitlab/builds/stBR5QL3/0/welvirix/protrade/ProTrade/Portfolio/PortfolioCustomCell.xaml;assembly=ProTrade", global::System.UriKind.RelativeOrAbsolute), 22, 5);
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(sl.Children)).Add(grid);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(grid, new global::System.Uri("/Users/gitlab/builds/stBR5QL3/0/welvirix/protrade/ProTrade/Portfolio/PortfolioCustomCell.xaml;assembly=ProTrade", global::System.UriKind.RelativeOrAbsolute), 4, 4);
            bv = new global::Xamarin.Forms.BoxView();
            dynamicResource4 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            dynamicResource4.Key = "App_CellSaperatorMargin";
            ((global::Xamarin.Forms.Internals.IDynamicResourceHandler)(bv)).SetDynamicResource(global::Xamarin.Forms.View.MarginProperty, dynamicResource4.Key);
            ((global::Xamarin.Forms.BindableObject)(bv)).SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 1D);
            ((global::Xamarin.Forms.BindableObject)(bv)).SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            dynamicResource5 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
            dynamicResource5.Key = "Divider";
            ((global::Xamarin.Forms.Internals.IDynamicResourceHandler)(bv)).SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, dynamicResource5.Key);
            ((global::Xamarin.Forms.BindableObject)(bv)).SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(sl.Children)).Add(bv);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bv, new global::System.Uri("/Users/gitlab/builds/stBR5QL3/0/welvirix/protrade/ProTrade/Portfolio/PortfolioCustomCell.xaml;assembly=ProTrade", global::System.UriKind.RelativeOrAbsolute), 32, 4);
            this.View = sl;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(sl, new global::System.Uri("/Users/gitlab/builds/stBR5QL3/0/welvirix/protrade/ProTrade/Portfolio/PortfolioCustomCell.xaml;assembly=ProTrade", global::System.UriKind.RelativeOrAbsolute), 3, 3);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(this, new global::System.Uri("/Users/gitlab/builds/stBR5QL3/0/welvirix/protrade/ProTrade/Portfolio/PortfolioCustomCell.xaml;assembly=ProTrade", global::System.UriKind.RelativeOrAbsolute), 2, 2);
        }
        
        /// <summary>
        /// Loads the layout at runtime and looks up both labels by name, because the inline build
        /// that assigns them is skipped on this path.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::ProTrade.PortfolioCustomCell));
            TitleLabel = this.FindByName<global::Xamarin.Forms.Label>("TitleLabel");
            ValueLabel = this.FindByName<global::Xamarin.Forms.Label>("ValueLabel");
        }
    }
}

#pragma warning restore 1591
