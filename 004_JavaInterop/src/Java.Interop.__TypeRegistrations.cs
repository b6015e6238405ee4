/*
 * Registers a converter with TypeManager that maps Java class names in the
 * com/crashlytics/android/beta package to .NET type names and resolves them with Type.GetType.
 */
using System;
using Android.Runtime;


namespace Java.Interop {
	internal class __TypeRegistrations {

		static string[] package_com_crashlytics_android_beta_mappings;

		public static void RegisterPackages ()
		{
			// Package names and converters are paired by array index.
			TypeManager.RegisterPackages (
					new string[]{ "com/crashlytics/android/beta" },
					new Converter<string,Type>[]{ new Converter<string, Type> (lookup_com_crashlytics_android_beta_package) }
			);
		}
			
		static Type Lookup (string[] mappings, string javaType)
		{
			var t = TypeManager.LookupTypeMapping (mappings, javaType);
			// A Java name with no mapping yields null instead of a Type.
			return t == null ? null : Type.GetType (t);
		}

		static Type lookup_com_crashlytics_android_beta_package (string klass)
		{
			// The table is built on the first lookup and reused afterwards.
			if (package_com_crashlytics_android_beta_mappings == null) {
				package_com_crashlytics_android_beta_mappings = new string[] {
					"com/crashlytics/android/beta/BuildConfig:Crashlytics.Beta.BuildConfig",
				};
			}
			return Lookup (package_com_crashlytics_android_beta_mappings, klass);
		}
	}
}
