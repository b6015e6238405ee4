/*
 * Declares a Label subclass that adds bindable settings for lines, line spacing, width, font
 * weight, secondary font and resizing, each with a default. Every CLR property reads and writes
 * through its BindableProperty, so a value set in XAML, by a binding or a style, or in code is the
 * same stored value. The code shown only stores these values and does not itself act on them.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class BaseLabel : Label
    {
        /// <summary>
        /// These static defaults are passed to BindableProperty.Create, so an unset label reports
        /// Lines as 1 and LineSpacing as 0.
        /// </summary>
        private static readonly int _defaultLineSetting = 1;
        /// <summary>
        /// Declared as float to match the float return type of the spacing property that uses it as
        /// its default.
        /// </summary>
        private static readonly float _defaultLineSpecing = 0;

        public static readonly BindableProperty LinesProperty = BindableProperty.Create(
          propertyName: "Lines",
          returnType: typeof(int),
          declaringType: typeof(BaseLabel),
          defaultValue: _defaultLineSetting
          );

        public static readonly BindableProperty ResizableProperty = BindableProperty.Create(
            propertyName: "IsResizable",
            returnType: typeof(bool),
            declaringType: typeof(BaseLabel),
            defaultValue: false
            );

        public static readonly BindableProperty SecondaryFontProperty = BindableProperty.Create(
            propertyName: "IsSecondaryFont",
            returnType: typeof(bool),
            declaringType: typeof(BaseLabel),
            defaultValue: false
            );

        /// <summary>
        /// The default is written as 0.0f because BindableProperty.Create rejects a default whose
        /// type differs from returnType, and a plain 0 would be an int.
        /// </summary>
        public static readonly BindableProperty AbsoluteWidthProperty = BindableProperty.Create(
            propertyName: "AbsoluteWidth",
            returnType: typeof(float),
            declaringType: typeof(BaseLabel),
            defaultValue: 0.0f
            );

        public static readonly BindableProperty BoldFontProperty = BindableProperty.Create(
            propertyName: "IsBoldFont",
            returnType: typeof(bool),
            declaringType: typeof(BaseLabel),
            defaultValue: false
            );

        public static readonly BindableProperty LinesSpacingProperty = BindableProperty.Create(
            propertyName: "LineSpacing",
            returnType: typeof(float),
            declaringType: typeof(BaseLabel),
            defaultValue: _defaultLineSpecing
            );

        /// <summary>
        /// Each getter casts the boxed value from GetValue back to the property's declared type,
        /// which matches the type given at creation.
        /// </summary>
        public bool IsSecondaryFont
        {
            get { return (bool)GetValue(SecondaryFontProperty); }
            set { SetValue(SecondaryFontProperty, value); }
        }

        public bool IsResizable
        {
            get { return (bool)GetValue(ResizableProperty); }
            set { SetValue(ResizableProperty, value); }
        }

        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        public float AbsoluteWidth
        {
            get { return (float)GetValue(AbsoluteWidthProperty); }
            set { SetValue(AbsoluteWidthProperty, value); }
        }

        public bool IsBoldFont
        {
            get { return (bool)GetValue(BoldFontProperty); }
            set { SetValue(BoldFontProperty, value); }
        }

        public float LineSpacing
        {
            get { return (float)GetValue(LinesSpacingProperty); }
            set { SetValue(LinesSpacingProperty, value); }
        }
    }
}
