using System;
using System.Reflection;
using Java.Interop;
using Xunit;

namespace Tests.Android
{
	public class TypeRegistrationTests
	{
		// Each binding part keeps its own internal __TypeRegistrations, which the runtime finds by name.
		static Type Register (string assemblyName)
		{
			var registrations = Assembly.Load (assemblyName).GetType ("Java.Interop.__TypeRegistrations", true);
			registrations.GetMethod ("RegisterPackages").Invoke (null, null);
			return registrations;
		}

		[Fact]
		public void FabricNamesResolveToTheWrappersOfItsPackages ()
		{
			Register ("Fabric");

			Assert.Same (typeof (Fabric.Services.Common.IdManager), TypeManager.GetJavaToManagedType ("io/fabric/sdk/android/services/common/IdManager"));
			Assert.Same (typeof (Fabric.Services.Common.IdManager.DeviceIdentifierType), TypeManager.GetJavaToManagedType ("io/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType"));
			Assert.Same (typeof (Fabric.Kit), TypeManager.GetJavaToManagedType ("io/fabric/sdk/android/Kit"));
			// In the table, but the binding assembly holds no such type.
			Assert.Null (TypeManager.GetJavaToManagedType ("io/fabric/sdk/android/Fabric"));
			// Not in the table at all.
			Assert.Null (TypeManager.GetJavaToManagedType ("io/fabric/sdk/android/services/common/IdManagerFactory"));
		}

		[Theory]
		[InlineData ("JavaInterop3", "com/crashlytics/android/core/CrashTest", "package_com_crashlytics_android_core_mappings")]
		[InlineData ("JavaInterop4", "com/crashlytics/android/beta/BuildConfig", "package_com_crashlytics_android_beta_mappings")]
		[InlineData ("JavaInterop5", "com/crashlytics/android/answers/CustomEvent", "package_com_crashlytics_android_answers_mappings")]
		public void CrashlyticsLookupBuildsItsTableAndFindsNoManagedType (string assemblyName, string javaName, string table)
		{
			var registrations = Register (assemblyName);

			Assert.Null (TypeManager.GetJavaToManagedType (javaName));
			var mappings = (string[]) registrations.GetField (table, BindingFlags.NonPublic | BindingFlags.Static).GetValue (null);
			Assert.Contains (mappings, m => m.StartsWith (javaName + ":", StringComparison.Ordinal));
		}
	}
}
