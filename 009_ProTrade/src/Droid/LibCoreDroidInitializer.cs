/*
 * Loads the app's typefaces from its packaged assets into static fields and hands them out through
 * getters. Init must run first; until then, or if it was given no primary font, every getter
 * returns null. A missing secondary or bold font falls back to the primary one.
 */
using Android.Graphics;
using Xamarin.Forms;

namespace ProTrade.Droid
{
    public static class LibCoreDroidInitializer
    {
        internal static Typeface customFont;
        internal static Typeface customSecondaryFont;
        internal static Typeface iconFont;
        internal static Typeface customBoldFont;

        public static void Init(string primaryFont, string secondaryFont = null, string boldFont = null)
        {
            // Returning here also skips the icon font, so all four fields keep whatever values
            // they had before.
            if (primaryFont == null)
                return;

            customFont = Typeface.CreateFromAsset(Forms.Context.Assets, primaryFont);
            if (secondaryFont != null)
                customSecondaryFont = Typeface.CreateFromAsset(Forms.Context.Assets, secondaryFont);
            else
                customSecondaryFont = customFont;

            if (boldFont != null)
                customBoldFont = Typeface.CreateFromAsset(Forms.Context.Assets, boldFont);
            else
                customBoldFont = customFont;

            // The icon font path is fixed, and it is loaded whatever fonts the caller passed.
            iconFont = Typeface.CreateFromAsset(Forms.Context.Assets, "Fonts/icomoon.ttf");
        }

        public static Typeface getPrimaryFont()
        {
            return customFont;
        }
        public static Typeface getSecondaryFont()
        {
            return customSecondaryFont;
        }

        public static Typeface getIconFont()
        {
            return iconFont;
        }

        public static Typeface getBoldFont()
        {
            return customBoldFont;
        }
    }
}
