// Stands in for the packages' own assemblies named in 009's XAML: maps each xmlns (assembly=...) to this assembly.
using Xamarin.Forms;

[assembly: XmlnsDefinition("clr-namespace:Rg.Plugins.Popup.Pages;assembly=Rg.Plugins.Popup", "Rg.Plugins.Popup.Pages", AssemblyName = "ThirdParty")]
[assembly: XmlnsDefinition("clr-namespace:Rg.Plugins.Popup.Animations;assembly=Rg.Plugins.Popup", "Rg.Plugins.Popup.Animations", AssemblyName = "ThirdParty")]
[assembly: XmlnsDefinition("clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms", "Syncfusion.SfDataGrid.XForms", AssemblyName = "ThirdParty")]
[assembly: XmlnsDefinition("clr-namespace:Syncfusion.SfChart.XForms;assembly=Syncfusion.SfChart.XForms", "Syncfusion.SfChart.XForms", AssemblyName = "ThirdParty")]
[assembly: XmlnsDefinition("clr-namespace:Refractored.XamForms.PullToRefresh;assembly=Refractored.XamForms.PullToRefresh", "Refractored.XamForms.PullToRefresh", AssemblyName = "ThirdParty")]
