/*
 * Lets the Java interop type manager map Java class names in one package to managed types.
 * RegisterPackages hands TypeManager the package prefix and a converter delegate. When that
 * delegate is called with a Java class name, it builds the package's mapping table on its first
 * call and passes the table to Lookup. Lookup finds the managed type name and resolves it to a
 * Type, or returns null when nothing matches.
 */
using System;
using Java.Interop;

namespace Java.Interop {
	internal class __TypeRegistrations {
		/// <summary>
		/// Holds the "javaName:managedName" entries for the package; it stays null until the first
		/// lookup fills it.
		/// </summary>
		private static string[] package_com_crashlytics_android_answers_mappings;

		public static void RegisterPackages ()
		{
			// The prefix array and the converter array match by position, so index 0 of each
			// belongs to the same package.
			TypeManager.RegisterPackages(
					new string[]{"com/crashlytics/android/answers"},
					new System.Converter<string, Type>[]{new System.Converter<string, System.Type>(lookup_com_crashlytics_android_answers_package)});
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			// TypeManager finds the managed type name for javaType in the mapping table; it gives
			// null when there is no entry, and that null is passed back to the caller.
			var type = TypeManager.LookupTypeMapping (mappings, javaType);
			if (type == null)
				return null;

			// The managed names carry no assembly name, so Type.GetType searches only the calling
			// assembly and the core library, and returns null if the type is in neither.
			return System.Type.GetType (type);
		}

		static System.Type lookup_com_crashlytics_android_answers_package (string klass)
		{
			// The table is built once, on the first call, and each later call reuses the same
			// array.
			if (package_com_crashlytics_android_answers_mappings == null)
				package_com_crashlytics_android_answers_mappings = new string[] {
			"com/crashlytics/android/answers/AddToCartEvent:Crashlytics.Answers.AddToCartEvent",
			"com/crashlytics/android/answers/AnswersEvent:Crashlytics.Answers.AnswersEvent",
			"com/crashlytics/android/answers/AppMeasurementEventLogger:Crashlytics.Answers.AppMeasurementEventLogger",
			"com/crashlytics/android/answers/BuildConfig:Crashlytics.Answers.BuildConfig",
			"com/crashlytics/android/answers/ContentViewEvent:Crashlytics.Answers.ContentViewEvent",
			"com/crashlytics/android/answers/CustomEvent:Crashlytics.Answers.CustomEvent",
			"com/crashlytics/android/answers/FirebaseAnalyticsEvent:Crashlytics.Answers.FirebaseAnalyticsEvent",
			"com/crashlytics/android/answers/FirebaseAnalyticsEventMapper:Crashlytics.Answers.FirebaseAnalyticsEventMapper",
			"com/crashlytics/android/answers/InviteEvent:Crashlytics.Answers.InviteEvent",
			"com/crashlytics/android/answers/LevelEndEvent:Crashlytics.Answers.LevelEndEvent",
			"com/crashlytics/android/answers/LevelStartEvent:Crashlytics.Answers.LevelStartEvent",
			"com/crashlytics/android/answers/LoginEvent:Crashlytics.Answers.LoginEvent",
			"com/crashlytics/android/answers/PredefinedEvent:Crashlytics.Answers.PredefinedEvent",
			"com/crashlytics/android/answers/PurchaseEvent:Crashlytics.Answers.PurchaseEvent",
			"com/crashlytics/android/answers/RatingEvent:Crashlytics.Answers.RatingEvent",
			"com/crashlytics/android/answers/SearchEvent:Crashlytics.Answers.SearchEvent",
			"com/crashlytics/android/answers/ShareEvent:Crashlytics.Answers.ShareEvent",
			"com/crashlytics/android/answers/SignUpEvent:Crashlytics.Answers.SignUpEvent",
			"com/crashlytics/android/answers/StartCheckoutEvent:Crashlytics.Answers.StartCheckoutEvent",
		};
			return Lookup (package_com_crashlytics_android_answers_mappings, klass);
		}
	}
}
