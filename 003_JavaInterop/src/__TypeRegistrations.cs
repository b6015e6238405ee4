/*
 * Registers one Java package with TypeManager and resolves its Java class names to managed types
 * through a mapping table built on first use. The delegate passed at registration fills that table
 * and hands it to Lookup.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	internal class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages(
					new string[]{
						"com/crashlytics/android/core",
					},
					new System.Converter<string, System.Type>[]{
						lookup_com_crashlytics_android_core_package,
					});
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			string name = TypeManager.LookupTypeMapping (mappings, javaType);
			// An unmapped Java name returns null without calling Type.GetType.
			if (name == null)
				return null;
			return Type.GetType (name);
		}

		// BEGIN GENERATED TYPE MAP

		static string[] package_com_crashlytics_android_core_mappings;
		static Type lookup_com_crashlytics_android_core_package (string klass)
		{
			// The array is built only on the first lookup and reused afterward.
			if (package_com_crashlytics_android_core_mappings == null) {
				package_com_crashlytics_android_core_mappings = new string[]{
					"com/crashlytics/android/core/BuildConfig:Crashlytics.Core.BuildConfig",
					"com/crashlytics/android/core/CrashlyticsNdkData:Crashlytics.Core.CrashlyticsNdkData",
					"com/crashlytics/android/core/CrashTest:Crashlytics.Core.CrashTest",
					"com/crashlytics/android/core/UserMetaData:Crashlytics.Core.UserMetaData",
				};
			}
			return Lookup (package_com_crashlytics_android_core_mappings, klass);
		}

		// END GENERATED TYPE MAP
	}
}
