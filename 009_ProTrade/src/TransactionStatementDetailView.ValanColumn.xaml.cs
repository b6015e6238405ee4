/*
 * Builds the visual trees for two grid cell templates on demand, each call returning a new
 * StackLayout that holds one right-aligned Label. ValanHeaderLayout's loader produces a header cell whose label
 * always reads "Settlement". ValanCellLayout's loader produces a value cell whose label text is bound to
 * NVALLAN, on an Accent background. For each theme-driven property (padding, background, text
 * colour), a loader builds a service provider holding the chain of target objects, the target
 * property, the shared name scope, the namespace prefixes and a source position. It then asks a
 * DynamicResourceExtension for the resource and attaches only the key, so later theme changes
 * reach the cell. parentValues must be assigned before a loader runs, because every chain is built
 * by copying it.
 */
namespace ProTrade
{
	using System;
	using System.Reflection;
	using Xamarin.Forms;
	using Syncfusion.SfDataGrid.XForms;

	public partial class TransactionStatementDetailView : ProTrade.WidgetView
	{
		private sealed partial class ValanHeaderLayout
		{
			/// <summary>
			/// Builds a fresh header tree on every call, so grid cells never share a StackLayout,
			/// Label or NameScope. Nothing is cached between calls. parentValues must already be
			/// set, since its Length is read below; with a null array this call would throw before
			/// any resource is applied.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// One extension per theme-driven property: padding and background on the layout,
				// text colour on the label. Each gets its Key just before its ProvideValue call.
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp1 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp2 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp3 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
				// The label is created up front but is only added to the layout's Children after
				// all of its properties are set.
				global::Xamarin.Forms.Label _Tmp4 = new global::Xamarin.Forms.Label();
				global::Xamarin.Forms.StackLayout _Tmp0 = new global::Xamarin.Forms.StackLayout();
				// One name scope is created for the whole cell and handed to each value target
				// provider below, so every lookup inside this cell resolves against the same
				// scope.
				global::Xamarin.Forms.Internals.NameScope _namescope0 = new global::Xamarin.Forms.Internals.NameScope();
				// Attaching the scope to the root layout makes it the scope owner for everything
				// later added under it.
				Xamarin.Forms.Internals.NameScope.SetNameScope((global::Xamarin.Forms.BindableObject)_Tmp0, (global::Xamarin.Forms.Internals.NameScope)_namescope0);
				((global::Xamarin.Forms.StackLayout)_Tmp0).SetValue(Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
				((global::Xamarin.Forms.StackLayout)_Tmp0).SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
				// Padding comes from the theme key CellPaddingRow rather than a literal, so every
				// cell using this key changes together when the resource dictionary changes.
				_Tmp1.Key = "CellPaddingRow";
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp1_value = _Tmp1;
				// Each property gets its own service provider, because the target property and the
				// target chain differ per property and are read from the provider by the
				// extension.
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider10 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _root10 = serviceProvider10;
				global::System.Type iProvideValueTarget11 = typeof(Xamarin.Forms.Xaml.IProvideValueTarget);
				// The target chain is the nearest object first, then the outer chain. Example:
				// parentValues holding [A, B] gives a 3-slot array [StackLayout, A, B].
				int _parentVals_Length = parentValues.Length;
				object[] _parentValues = new object[_parentVals_Length + 1];
				// Copies into slot 1 onward, leaving slot 0 free for the layout that owns the
				// property; parentValues itself is not modified.
				global::System.Array.Copy((global::System.Array)parentValues, 0, (global::System.Array)_parentValues, 1, _parentVals_Length);
				_parentValues[0] = (global::Xamarin.Forms.StackLayout)_Tmp0;
				// The provider records the chain, the Padding property as the target and the
				// cell's name scope, which is what IProvideValueTarget reports to the extension.
				global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider valueProvider11 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues, (Xamarin.Forms.Layout.PaddingProperty), (global::Xamarin.Forms.Internals.INameScope)_namescope0);
				object _valueProvider11 = valueProvider11;
				// The same provider object is registered under both IProvideValueTarget and
				// IReferenceProvider, so either service lookup reaches the same chain and scope.
				_root10.Add(iProvideValueTarget11, valueProvider11);
				_root10.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _valueProvider11);
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider12 = _root10;
				global::System.Type iXamlTypeResolver13 = typeof(Xamarin.Forms.Xaml.IXamlTypeResolver);
				// The prefix map matches the namespaces used in the markup (default Forms, x,
				// ctrl, syncfusion, local), so a type resolver can map prefixed names to CLR
				// types.
				global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver prefixLookup14 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
				prefixLookup14.Add("", "http://xamarin.com/schemas/2014/forms");
				prefixLookup14.Add("ctrl", "clr-namespace:ProTrade");
				prefixLookup14.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
				prefixLookup14.Add("syncfusion", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
				prefixLookup14.Add("local", "clr-namespace:ProTrade;assembly=Localization");
				// Type names resolve against the assembly that contains ValanHeaderLayout, i.e. the one holding
				// this view.
				serviceProvider12.Add(iXamlTypeResolver13, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(prefixLookup14, typeof(global::ProTrade.TransactionStatementDetailView.ValanHeaderLayout).GetTypeInfo().Assembly));
				// Records the markup source position for this attribute so errors raised while
				// providing the value can be reported against the markup.
				_root10.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(157, 112)));
				// ProvideValue yields a DynamicResource wrapper. Only its Key is used:
				// SetDynamicResource keeps a live link by key, so a later change to that resource
				// updates this cell's padding without rebuilding it.
				global::Xamarin.Forms.Internals.DynamicResource _Tmp1_value_1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.Internals.DynamicResource>)_Tmp1_value).ProvideValue((global::System.IServiceProvider)_root10);
				((global::Xamarin.Forms.StackLayout)_Tmp0).SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, _Tmp1_value_1.Key);
				// Header cells take their background from EntryBG; value cells built by ValanCellLayout use
				// Accent instead, which is how the two templates look different.
				_Tmp2.Key = "EntryBG";
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp2_value = _Tmp2;
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider10_1 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _root10_1 = serviceProvider10_1;
				global::System.Type iProvideValueTarget11_1 = typeof(Xamarin.Forms.Xaml.IProvideValueTarget);
				// Same chain-building steps as for padding, but the target property is now
				// BackgroundColor on the same layout, so the chain again has one extra slot.
				int _parentVals_Length_1 = parentValues.Length;
				object[] _parentValues_1 = new object[_parentVals_Length_1 + 1];
				global::System.Array.Copy((global::System.Array)parentValues, 0, (global::System.Array)_parentValues_1, 1, _parentVals_Length_1);
				_parentValues_1[0] = (global::Xamarin.Forms.StackLayout)_Tmp0;
				// The target property recorded here is BackgroundColor; the name scope is the same
				// one as before, so all three lookups share it.
				global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider valueProvider11_1 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues_1, (Xamarin.Forms.VisualElement.BackgroundColorProperty), (global::Xamarin.Forms.Internals.INameScope)_namescope0);
				object _valueProvider11_1 = valueProvider11_1;
				_root10_1.Add(iProvideValueTarget11_1, valueProvider11_1);
				_root10_1.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _valueProvider11_1);
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider12_1 = _root10_1;
				global::System.Type iXamlTypeResolver13_1 = typeof(Xamarin.Forms.Xaml.IXamlTypeResolver);
				global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver prefixLookup14_1 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
				prefixLookup14_1.Add("", "http://xamarin.com/schemas/2014/forms");
				prefixLookup14_1.Add("ctrl", "clr-namespace:ProTrade");
				prefixLookup14_1.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
				prefixLookup14_1.Add("syncfusion", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
				prefixLookup14_1.Add("local", "clr-namespace:ProTrade;assembly=Localization");
				serviceProvider12_1.Add(iXamlTypeResolver13_1, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(prefixLookup14_1, typeof(global::ProTrade.TransactionStatementDetailView.ValanHeaderLayout).GetTypeInfo().Assembly));
				// The source position differs from the padding one, pointing at the background
				// attribute instead.
				_root10_1.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(157, 155)));
				global::Xamarin.Forms.Internals.DynamicResource _Tmp2_value_1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.Internals.DynamicResource>)_Tmp2_value).ProvideValue((global::System.IServiceProvider)_root10_1);
				((global::Xamarin.Forms.StackLayout)_Tmp0).SetDynamicResource(Xamarin.Forms.VisualElement.BackgroundColorProperty, _Tmp2_value_1.Key);
				((global::Xamarin.Forms.StackLayout)_Tmp0).SetValue(Xamarin.Forms.StackLayout.SpacingProperty, (double)0);
				((global::Xamarin.Forms.Label)_Tmp4).SetValue(Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
				((global::Xamarin.Forms.Label)_Tmp4).SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
				((global::Xamarin.Forms.Label)_Tmp4).SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End"));
				((global::Xamarin.Forms.Label)_Tmp4).SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
				// Text colour targets the label, which sits one level below the layout, so its
				// chain needs two extra slots instead of one.
				_Tmp3.Key = "Primary_text";
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp3_value = _Tmp3;
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider10_2 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _root10_2 = serviceProvider10_2;
				global::System.Type iProvideValueTarget11_2 = typeof(Xamarin.Forms.Xaml.IProvideValueTarget);
				int _parentVals_Length_2 = parentValues.Length;
				// Example: parentValues holding [A, B] gives a 4-slot array [Label, StackLayout,
				// A, B], with the copy starting at slot 2.
				object[] _parentValues_2 = new object[_parentVals_Length_2 + 2];
				global::System.Array.Copy((global::System.Array)parentValues, 0, (global::System.Array)_parentValues_2, 2, _parentVals_Length_2);
				// Order matters: slot 0 must hold the element that owns the property, with its
				// parents following outward.
				_parentValues_2[0] = (global::Xamarin.Forms.Label)_Tmp4;
				_parentValues_2[1] = (global::Xamarin.Forms.StackLayout)_Tmp0;
				// The target property is Label.TextColor; the extension sees the label as the
				// target object.
				global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider valueProvider11_2 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues_2, (Xamarin.Forms.Label.TextColorProperty), (global::Xamarin.Forms.Internals.INameScope)_namescope0);
				object _valueProvider11_2 = valueProvider11_2;
				_root10_2.Add(iProvideValueTarget11_2, valueProvider11_2);
				_root10_2.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _valueProvider11_2);
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider12_2 = _root10_2;
				global::System.Type iXamlTypeResolver13_2 = typeof(Xamarin.Forms.Xaml.IXamlTypeResolver);
				global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver prefixLookup14_2 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
				prefixLookup14_2.Add("", "http://xamarin.com/schemas/2014/forms");
				prefixLookup14_2.Add("ctrl", "clr-namespace:ProTrade");
				prefixLookup14_2.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
				prefixLookup14_2.Add("syncfusion", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
				prefixLookup14_2.Add("local", "clr-namespace:ProTrade;assembly=Localization");
				serviceProvider12_2.Add(iXamlTypeResolver13_2, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(prefixLookup14_2, typeof(global::ProTrade.TransactionStatementDetailView.ValanHeaderLayout).GetTypeInfo().Assembly));
				_root10_2.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(160, 41)));
				// As with the layout, the label keeps only the key, so Primary_text changes reach
				// header text live.
				global::Xamarin.Forms.Internals.DynamicResource _Tmp3_value_1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.Internals.DynamicResource>)_Tmp3_value).ProvideValue((global::System.IServiceProvider)_root10_2);
				((global::Xamarin.Forms.Label)_Tmp4).SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, _Tmp3_value_1.Key);
				((global::Xamarin.Forms.Label)_Tmp4).SetValue(Xamarin.Forms.Label.TextProperty, "Settlement");
				((global::Xamarin.Forms.Label)_Tmp4).SetValue(Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.WordWrap);
				((global::Xamarin.Forms.Label)_Tmp4).SetValue(Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("16"));
				((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)_Tmp0).Children.Add((global::Xamarin.Forms.Label)_Tmp4);
				// Registers the label's markup source position with the Forms visual diagnostics,
				// which lets tools map the live label back to the markup. Only the label is
				// registered here, not the root layout.
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_Tmp4, new global::System.Uri("Views/BackOffice/TransactionStatementDetailView.xaml" + ";assembly=" + "ProTrade", global::System.UriKind.RelativeOrAbsolute), 158, 38);
				// The result is typed as object but is always this StackLayout root, with the
				// label as its single child.
				return (global::Xamarin.Forms.StackLayout)_Tmp0;
			}
		}

		/// <summary>
		/// Loader for the value cell: it holds the outer target chain and the owning view, and
		/// LoadDataTemplate builds one bound cell per call from them.
		/// </summary>
		private sealed class ValanCellLayout
		{
			/// <summary>
			/// Outer objects of the target chain, nearest first. Each loader call copies it into
			/// new, larger arrays and never writes to it. It must be non-null before
			/// LoadDataTemplate runs.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// The TransactionStatementDetailView instance this loader belongs to; it is assigned
			/// from outside after construction.
			/// </summary>
			internal TransactionStatementDetailView root;

			/// <summary>
			/// Takes no arguments; both fields start null and must be assigned by whoever creates
			/// the loader.
			/// </summary>
			public ValanCellLayout () {}

			/// <summary>
			/// Mirrors the header loader with three differences: an Accent background, label text
			/// bound to NVALLAN instead of fixed text, and a 14 font size instead of 16. Every call
			/// returns a new tree with its own name scope.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// Three theme keys are used here as well: CellPaddingRow, Accent and Primary_text.
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp1 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp2 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp3 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension();
				// The fourth extension is a binding rather than a dynamic resource, so this cell's
				// text comes from data instead of the theme.
				global::Xamarin.Forms.Xaml.BindingExtension _Tmp4 = new global::Xamarin.Forms.Xaml.BindingExtension();
				global::Xamarin.Forms.Label _Tmp5 = new global::Xamarin.Forms.Label();
				global::Xamarin.Forms.StackLayout _Tmp0 = new global::Xamarin.Forms.StackLayout();
				global::Xamarin.Forms.Internals.NameScope _namescope0 = new global::Xamarin.Forms.Internals.NameScope();
				// The cell's name scope is attached to the root layout before any provider
				// captures it, so all three providers share it.
				Xamarin.Forms.Internals.NameScope.SetNameScope((global::Xamarin.Forms.BindableObject)_Tmp0, (global::Xamarin.Forms.Internals.NameScope)_namescope0);
				((global::Xamarin.Forms.StackLayout)_Tmp0).SetValue(Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
				// Same padding key as the header, so header and value cells keep matching insets.
				_Tmp1.Key = "CellPaddingRow";
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp1_value = _Tmp1;
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider10 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _root10 = serviceProvider10;
				global::System.Type iProvideValueTarget11 = typeof(Xamarin.Forms.Xaml.IProvideValueTarget);
				// Same one-slot chain as in ValanHeaderLayout. Example: parentValues [A] gives [StackLayout, A].
				int _parentVals_Length = parentValues.Length;
				object[] _parentValues = new object[_parentVals_Length + 1];
				global::System.Array.Copy((global::System.Array)parentValues, 0, (global::System.Array)_parentValues, 1, _parentVals_Length);
				_parentValues[0] = (global::Xamarin.Forms.StackLayout)_Tmp0;
				global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider valueProvider11 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues, (Xamarin.Forms.Layout.PaddingProperty), (global::Xamarin.Forms.Internals.INameScope)_namescope0);
				object _valueProvider11 = valueProvider11;
				_root10.Add(iProvideValueTarget11, valueProvider11);
				_root10.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _valueProvider11);
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider12 = _root10;
				global::System.Type iXamlTypeResolver13 = typeof(Xamarin.Forms.Xaml.IXamlTypeResolver);
				global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver prefixLookup14 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
				prefixLookup14.Add("", "http://xamarin.com/schemas/2014/forms");
				prefixLookup14.Add("ctrl", "clr-namespace:ProTrade");
				prefixLookup14.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
				prefixLookup14.Add("syncfusion", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
				prefixLookup14.Add("local", "clr-namespace:ProTrade;assembly=Localization");
				serviceProvider12.Add(iXamlTypeResolver13, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(prefixLookup14, typeof(global::ProTrade.TransactionStatementDetailView.ValanCellLayout).GetTypeInfo().Assembly));
				_root10.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(167, 78)));
				// Only the returned key is attached below, keeping the padding tied to the live
				// resource.
				global::Xamarin.Forms.Internals.DynamicResource _Tmp1_value_1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.Internals.DynamicResource>)_Tmp1_value).ProvideValue((global::System.IServiceProvider)_root10);
				((global::Xamarin.Forms.StackLayout)_Tmp0).SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, _Tmp1_value_1.Key);
				((global::Xamarin.Forms.StackLayout)_Tmp0).SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
				// An Accent background marks value cells apart from the EntryBG header.
				_Tmp2.Key = "Accent";
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp2_value = _Tmp2;
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider10_1 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _root10_1 = serviceProvider10_1;
				global::System.Type iProvideValueTarget11_1 = typeof(Xamarin.Forms.Xaml.IProvideValueTarget);
				int _parentVals_Length_1 = parentValues.Length;
				object[] _parentValues_1 = new object[_parentVals_Length_1 + 1];
				global::System.Array.Copy((global::System.Array)parentValues, 0, (global::System.Array)_parentValues_1, 1, _parentVals_Length_1);
				_parentValues_1[0] = (global::Xamarin.Forms.StackLayout)_Tmp0;
				global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider valueProvider11_1 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues_1, (Xamarin.Forms.VisualElement.BackgroundColorProperty), (global::Xamarin.Forms.Internals.INameScope)_namescope0);
				object _valueProvider11_1 = valueProvider11_1;
				_root10_1.Add(iProvideValueTarget11_1, valueProvider11_1);
				_root10_1.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _valueProvider11_1);
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider12_1 = _root10_1;
				global::System.Type iXamlTypeResolver13_1 = typeof(Xamarin.Forms.Xaml.IXamlTypeResolver);
				global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver prefixLookup14_1 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
				prefixLookup14_1.Add("", "http://xamarin.com/schemas/2014/forms");
				prefixLookup14_1.Add("ctrl", "clr-namespace:ProTrade");
				prefixLookup14_1.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
				prefixLookup14_1.Add("syncfusion", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
				prefixLookup14_1.Add("local", "clr-namespace:ProTrade;assembly=Localization");
				serviceProvider12_1.Add(iXamlTypeResolver13_1, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(prefixLookup14_1, typeof(global::ProTrade.TransactionStatementDetailView.ValanCellLayout).GetTypeInfo().Assembly));
				_root10_1.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(167, 155)));
				// Returns the key-bearing wrapper for Accent, which is attached to the layout's
				// BackgroundColor on the next step.
				global::Xamarin.Forms.Internals.DynamicResource _Tmp2_value_1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.Internals.DynamicResource>)_Tmp2_value).ProvideValue((global::System.IServiceProvider)_root10_1);
				((global::Xamarin.Forms.StackLayout)_Tmp0).SetDynamicResource(Xamarin.Forms.VisualElement.BackgroundColorProperty, _Tmp2_value_1.Key);
				((global::Xamarin.Forms.StackLayout)_Tmp0).SetValue(Xamarin.Forms.StackLayout.SpacingProperty, (double)0);
				((global::Xamarin.Forms.Label)_Tmp5).SetValue(Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
				((global::Xamarin.Forms.Label)_Tmp5).SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
				((global::Xamarin.Forms.Label)_Tmp5).SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End"));
				((global::Xamarin.Forms.Label)_Tmp5).SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
				_Tmp3.Key = "Primary_text";
				global::Xamarin.Forms.Xaml.DynamicResourceExtension _Tmp3_value = _Tmp3;
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider10_2 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _root10_2 = serviceProvider10_2;
				global::System.Type iProvideValueTarget11_2 = typeof(Xamarin.Forms.Xaml.IProvideValueTarget);
				int _parentVals_Length_2 = parentValues.Length;
				// The label target again needs two extra slots. Example: [A, B] becomes [Label,
				// StackLayout, A, B].
				object[] _parentValues_2 = new object[_parentVals_Length_2 + 2];
				global::System.Array.Copy((global::System.Array)parentValues, 0, (global::System.Array)_parentValues_2, 2, _parentVals_Length_2);
				_parentValues_2[0] = (global::Xamarin.Forms.Label)_Tmp5;
				_parentValues_2[1] = (global::Xamarin.Forms.StackLayout)_Tmp0;
				global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider valueProvider11_2 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues_2, (Xamarin.Forms.Label.TextColorProperty), (global::Xamarin.Forms.Internals.INameScope)_namescope0);
				object _valueProvider11_2 = valueProvider11_2;
				_root10_2.Add(iProvideValueTarget11_2, valueProvider11_2);
				_root10_2.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _valueProvider11_2);
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider12_2 = _root10_2;
				global::System.Type iXamlTypeResolver13_2 = typeof(Xamarin.Forms.Xaml.IXamlTypeResolver);
				global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver prefixLookup14_2 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
				prefixLookup14_2.Add("", "http://xamarin.com/schemas/2014/forms");
				prefixLookup14_2.Add("ctrl", "clr-namespace:ProTrade");
				prefixLookup14_2.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
				prefixLookup14_2.Add("syncfusion", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
				prefixLookup14_2.Add("local", "clr-namespace:ProTrade;assembly=Localization");
				serviceProvider12_2.Add(iXamlTypeResolver13_2, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(prefixLookup14_2, typeof(global::ProTrade.TransactionStatementDetailView.ValanCellLayout).GetTypeInfo().Assembly));
				_root10_2.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider((global::System.Xml.IXmlLineInfo)new global::Xamarin.Forms.Xaml.XmlLineInfo(170, 41)));
				// Provides the Primary_text resource for the label's TextColor, after which only
				// the key is attached.
				global::Xamarin.Forms.Internals.DynamicResource _Tmp3_value_1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.Internals.DynamicResource>)_Tmp3_value).ProvideValue((global::System.IServiceProvider)_root10_2);
				((global::Xamarin.Forms.Label)_Tmp5).SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, _Tmp3_value_1.Key);
				// The path NVALLAN is resolved against the label's inherited BindingContext when
				// it is set, not here; until then the text keeps its default.
				_Tmp4.Path = "NVALLAN";
				// No service provider is passed, unlike the dynamic resources above: this call
				// needs no target chain, name scope or type lookup.
				global::Xamarin.Forms.BindingBase _Tmp4_value = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_Tmp4).ProvideValue((global::System.IServiceProvider)null);
				((global::Xamarin.Forms.Label)_Tmp5).SetBinding(Xamarin.Forms.Label.TextProperty, _Tmp4_value);
				((global::Xamarin.Forms.Label)_Tmp5).SetValue(Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.WordWrap);
				((global::Xamarin.Forms.Label)_Tmp5).SetValue(Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"));
				((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)_Tmp0).Children.Add((global::Xamarin.Forms.Label)_Tmp5);
				// Source registration is for the bound label only, at its own markup position.
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_Tmp5, new global::System.Uri("Views/BackOffice/TransactionStatementDetailView.xaml" + ";assembly=" + "ProTrade", global::System.UriKind.RelativeOrAbsolute), 168, 38);
				// Returns the root layout; the bound label is its single child.
				return (global::Xamarin.Forms.StackLayout)_Tmp0;
			}
		}

		private sealed partial class ProductDescriptionHeaderLayout
		{
			/// <summary>
			/// Outer target chain for this holder, nearest first, in the same form the other two
			/// loaders expect.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// The owning TransactionStatementDetailView instance, assigned after construction as
			/// with ValanCellLayout.
			/// </summary>
			internal TransactionStatementDetailView root;

			/// <summary>
			/// Parameterless constructor; both fields stay null until assigned.
			/// </summary>
			public ProductDescriptionHeaderLayout () {}
		}
	}
}
