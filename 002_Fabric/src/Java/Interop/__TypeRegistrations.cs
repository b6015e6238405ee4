using System;
using Android.Runtime;

namespace Java.Interop {

	/// <summary>
	/// Tells the runtime which managed wrapper type stands for each Java class. The classes are
	/// grouped by Java package, and each package's table stays null until its first lookup.
	/// </summary>
	class __TypeRegistrations {

		/// <summary>
		/// Each field holds one package's table and stays null until that package's lookup runs.
		/// Entries read "java/slash/Name$Inner:Managed.Dotted.Name/Inner". The Java side uses
		/// slashes and '$' for nested classes. The managed side uses dots and '/' for nested types,
		/// the form Type.GetType accepts.
		/// </summary>
		static string[] package_io_fabric_sdk_android_mappings;
		static string[] package_io_fabric_sdk_android_services_cache_mappings;
		static string[] package_io_fabric_sdk_android_services_common_mappings;
		static string[] package_io_fabric_sdk_android_services_concurrency_mappings;
		static string[] package_io_fabric_sdk_android_services_concurrency_internal_mappings;
		static string[] package_io_fabric_sdk_android_services_events_mappings;
		static string[] package_io_fabric_sdk_android_services_network_mappings;
		static string[] package_io_fabric_sdk_android_services_persistence_mappings;
		static string[] package_io_fabric_sdk_android_services_settings_mappings;

		/// <summary>
		/// Only hands over the package names and lookup delegates. No mapping table is built here,
		/// so registration stays cheap however many classes the packages hold.
		/// </summary>
		public static void RegisterPackages ()
		{
			// The two arrays are matched by position: the converter at index i serves the package
			// at index i. Adding, removing or reordering a package means editing both arrays
			// together, or lookups go to the wrong table.
			TypeManager.RegisterPackages (
					new [] {"io/fabric/sdk/android", "io/fabric/sdk/android/services/cache", "io/fabric/sdk/android/services/common", "io/fabric/sdk/android/services/concurrency", "io/fabric/sdk/android/services/concurrency/internal", "io/fabric/sdk/android/services/events", "io/fabric/sdk/android/services/network", "io/fabric/sdk/android/services/persistence", "io/fabric/sdk/android/services/settings"},
					new Converter<string, Type> [] {new Converter<string, Type> (lookup_io_fabric_sdk_android_package), new Converter<string, Type> (lookup_io_fabric_sdk_android_services_cache_package), new Converter<string, Type> (lookup_io_fabric_sdk_android_services_common_package), new Converter<string, Type> (lookup_io_fabric_sdk_android_services_concurrency_package), new Converter<string, Type> (lookup_io_fabric_sdk_android_services_concurrency_internal_package), new Converter<string, Type> (lookup_io_fabric_sdk_android_services_events_package), new Converter<string, Type> (lookup_io_fabric_sdk_android_services_network_package), new Converter<string, Type> (lookup_io_fabric_sdk_android_services_persistence_package), new Converter<string, Type> (lookup_io_fabric_sdk_android_services_settings_package)});
		}

		/// <summary>
		/// Shared by every package lookup. A null return tells the runtime this package has no
		/// managed type for the class, so it can fall back to a more general wrapper.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			// The mapping table pairs a Java class name with a managed type name. A null result
			// means the class has no entry in this package, and it becomes a null Type without any
			// exception.
			var type = TypeManager.LookupTypeMapping (mappings, javaType);
			// Type.GetType resolves an assembly-unqualified name only against the calling assembly
			// and the core library, so every managed name in these tables must name a type in this
			// binding assembly. A misspelled or moved entry makes this return null just as an
			// unknown Java class does.
			return type == null ? null : Type.GetType (type);
		}

		/// <summary>
		/// Handles classes directly in io/fabric/sdk/android. The klass value is the full
		/// slash-separated Java name, for example "io/fabric/sdk/android/Kit", and it is matched
		/// against the left half of each entry.
		/// </summary>
		static Type lookup_io_fabric_sdk_android_package (string klass)
		{
			// The table is built on first use and then kept. Two threads racing here may each
			// build an array, but both arrays are identical and either one can win, so no lock is
			// needed.
			if (package_io_fabric_sdk_android_mappings == null) {
				// A nested Java interface class, InitializationCallback$Empty, maps here to the
				// flat managed name Fabric.InitializationCallbackEmpty, not a '/' nested name.
				// Each managed name must be copied exactly as the type is declared, not derived
				// from the Java name.
				package_io_fabric_sdk_android_mappings = new string[] {
					"io/fabric/sdk/android/ActivityLifecycleManager:Fabric.ActivityLifecycleManager",
					"io/fabric/sdk/android/ActivityLifecycleManager$Callbacks:Fabric.ActivityLifecycleManager/Callbacks",
					"io/fabric/sdk/android/BuildConfig:Fabric.BuildConfig",
					"io/fabric/sdk/android/DefaultLogger:Fabric.DefaultLogger",
					"io/fabric/sdk/android/Fabric:Fabric.Fabric",
					"io/fabric/sdk/android/Fabric$Builder:Fabric.Fabric/Builder",
					"io/fabric/sdk/android/InitializationCallback$Empty:Fabric.InitializationCallbackEmpty",
					"io/fabric/sdk/android/InitializationException:Fabric.InitializationException",
					"io/fabric/sdk/android/Kit:Fabric.Kit",
					"io/fabric/sdk/android/KitInfo:Fabric.KitInfo",
					"io/fabric/sdk/android/SilentLogger:Fabric.SilentLogger",
				};
			}
			// Only classes listed above resolve. Any other class in this package gives null.
			return Lookup (package_io_fabric_sdk_android_mappings, klass);
		}

		/// <summary>
		/// Same lazy pattern as the other packages. The same holds for common, concurrency,
		/// concurrency/internal, events, network, persistence and settings.
		/// </summary>
		static Type lookup_io_fabric_sdk_android_services_cache_package (string klass)
		{
			// A null check serves as the "not yet built" flag, so the field must never be set to
			// an empty array meaning "no classes". An empty array would just return null for every
			// lookup.
			if (package_io_fabric_sdk_android_services_cache_mappings == null) {
				package_io_fabric_sdk_android_services_cache_mappings = new string[] {
					"io/fabric/sdk/android/services/cache/AbstractValueCache:Fabric.Services.Cache.AbstractValueCache",
					"io/fabric/sdk/android/services/cache/MemoryValueCache:Fabric.Services.Cache.MemoryValueCache",
				};
			}
			return Lookup (package_io_fabric_sdk_android_services_cache_mappings, klass);
		}

		static Type lookup_io_fabric_sdk_android_services_common_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_common_mappings == null) {
				package_io_fabric_sdk_android_services_common_mappings = new string[] {
					"io/fabric/sdk/android/services/common/AbstractSpiCall:Fabric.Services.Common.AbstractSpiCall",
					"io/fabric/sdk/android/services/common/ApiKey:Fabric.Services.Common.ApiKey",
					"io/fabric/sdk/android/services/common/BackgroundPriorityRunnable:Fabric.Services.Common.BackgroundPriorityRunnable",
					"io/fabric/sdk/android/services/common/CommonUtils:Fabric.Services.Common.CommonUtils",
					"io/fabric/sdk/android/services/common/CommonUtils$Architecture:Fabric.Services.Common.CommonUtils/Architecture",
					"io/fabric/sdk/android/services/common/Crash:Fabric.Services.Common.Crash",
					"io/fabric/sdk/android/services/common/Crash$FatalException:Fabric.Services.Common.Crash/FatalException",
					"io/fabric/sdk/android/services/common/Crash$LoggedException:Fabric.Services.Common.Crash/LoggedException",
					"io/fabric/sdk/android/services/common/DeliveryMechanism:Fabric.Services.Common.DeliveryMechanism",
					"io/fabric/sdk/android/services/common/ExecutorUtils:Fabric.Services.Common.ExecutorUtils",
					"io/fabric/sdk/android/services/common/FirebaseInfo:Fabric.Services.Common.FirebaseInfo",
					"io/fabric/sdk/android/services/common/IdManager:Fabric.Services.Common.IdManager",
					"io/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType:Fabric.Services.Common.IdManager/DeviceIdentifierType",
					"io/fabric/sdk/android/services/common/InstallerPackageNameProvider:Fabric.Services.Common.InstallerPackageNameProvider",
					"io/fabric/sdk/android/services/common/QueueFile:Fabric.Services.Common.QueueFile",
					"io/fabric/sdk/android/services/common/QueueFile$Element:Fabric.Services.Common.QueueFile/Element",
					"io/fabric/sdk/android/services/common/ResponseParser:Fabric.Services.Common.ResponseParser",
					"io/fabric/sdk/android/services/common/SafeToast:Fabric.Services.Common.SafeToast",
					"io/fabric/sdk/android/services/common/SystemCurrentTimeProvider:Fabric.Services.Common.SystemCurrentTimeProvider",
					"io/fabric/sdk/android/services/common/TimingMetric:Fabric.Services.Common.TimingMetric",
				};
			}
			return Lookup (package_io_fabric_sdk_android_services_common_mappings, klass);
		}

		static Type lookup_io_fabric_sdk_android_services_concurrency_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_concurrency_mappings == null) {
				// Nested Java types such as AsyncTask$Status map to "AsyncTask/Status". The '/' is
				// the nesting separator expected by the Type.GetType resolution above. Writing a
				// '.' instead would make the lookup return null.
				package_io_fabric_sdk_android_services_concurrency_mappings = new string[] {
					"io/fabric/sdk/android/services/concurrency/AsyncTask:Fabric.Services.Concurrency.AsyncTask",
					"io/fabric/sdk/android/services/concurrency/AsyncTask$Status:Fabric.Services.Concurrency.AsyncTask/Status",
					"io/fabric/sdk/android/services/concurrency/DependencyPriorityBlockingQueue:Fabric.Services.Concurrency.DependencyPriorityBlockingQueue",
					"io/fabric/sdk/android/services/concurrency/Priority:Fabric.Services.Concurrency.Priority",
					"io/fabric/sdk/android/services/concurrency/PriorityAsyncTask:Fabric.Services.Concurrency.PriorityAsyncTask",
					"io/fabric/sdk/android/services/concurrency/PriorityCallable:Fabric.Services.Concurrency.PriorityCallable",
					"io/fabric/sdk/android/services/concurrency/PriorityFutureTask:Fabric.Services.Concurrency.PriorityFutureTask",
					"io/fabric/sdk/android/services/concurrency/PriorityRunnable:Fabric.Services.Concurrency.PriorityRunnable",
					"io/fabric/sdk/android/services/concurrency/PriorityTask:Fabric.Services.Concurrency.PriorityTask",
					"io/fabric/sdk/android/services/concurrency/PriorityThreadPoolExecutor:Fabric.Services.Concurrency.PriorityThreadPoolExecutor",
					"io/fabric/sdk/android/services/concurrency/PriorityThreadPoolExecutor$PriorityThreadFactory:Fabric.Services.Concurrency.PriorityThreadPoolExecutor/PriorityThreadFactory",
					"io/fabric/sdk/android/services/concurrency/UnmetDependencyException:Fabric.Services.Concurrency.UnmetDependencyException",
				};
			}
			return Lookup (package_io_fabric_sdk_android_services_concurrency_mappings, klass);
		}

		static Type lookup_io_fabric_sdk_android_services_concurrency_internal_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_concurrency_internal_mappings == null) {
				// Classes under concurrency/internal form their own registered package. They are
				// never found through the concurrency table even though their Java path starts
				// with it, because each package prefix has its own converter.
				package_io_fabric_sdk_android_services_concurrency_internal_mappings = new string[] {
					"io/fabric/sdk/android/services/concurrency/internal/AbstractFuture:Fabric.Services.Concurrency.Internal.AbstractFuture",
					"io/fabric/sdk/android/services/concurrency/internal/AbstractFuture$Sync:Fabric.Services.Concurrency.Internal.AbstractFuture/Sync",
					"io/fabric/sdk/android/services/concurrency/internal/DefaultRetryPolicy:Fabric.Services.Concurrency.Internal.DefaultRetryPolicy",
					"io/fabric/sdk/android/services/concurrency/internal/ExponentialBackoff:Fabric.Services.Concurrency.Internal.ExponentialBackoff",
					"io/fabric/sdk/android/services/concurrency/internal/RetryState:Fabric.Services.Concurrency.Internal.RetryState",
					"io/fabric/sdk/android/services/concurrency/internal/RetryThreadPoolExecutor:Fabric.Services.Concurrency.Internal.RetryThreadPoolExecutor",
				};
			}
			return Lookup (package_io_fabric_sdk_android_services_concurrency_internal_mappings, klass);
		}

		static Type lookup_io_fabric_sdk_android_services_events_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_events_mappings == null) {
				package_io_fabric_sdk_android_services_events_mappings = new string[] {
					"io/fabric/sdk/android/services/events/DisabledEventsStrategy:Fabric.Services.Events.DisabledEventsStrategy",
					"io/fabric/sdk/android/services/events/EnabledEventsStrategy:Fabric.Services.Events.EnabledEventsStrategy",
					"io/fabric/sdk/android/services/events/EventsFilesManager:Fabric.Services.Events.EventsFilesManager",
					"io/fabric/sdk/android/services/events/EventsFilesManager$FileWithTimestamp:Fabric.Services.Events.EventsFilesManager/FileWithTimestamp",
					"io/fabric/sdk/android/services/events/EventsHandler:Fabric.Services.Events.EventsHandler",
					"io/fabric/sdk/android/services/events/GZIPQueueFileEventStorage:Fabric.Services.Events.GZIPQueueFileEventStorage",
					"io/fabric/sdk/android/services/events/QueueFileEventStorage:Fabric.Services.Events.QueueFileEventStorage",
					"io/fabric/sdk/android/services/events/TimeBasedFileRollOverRunnable:Fabric.Services.Events.TimeBasedFileRollOverRunnable",
				};
			}
			return Lookup (package_io_fabric_sdk_android_services_events_mappings, klass);
		}

		static Type lookup_io_fabric_sdk_android_services_network_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_network_mappings == null) {
				// Six of these entries are types nested inside HttpRequest. Each needs its own
				// line, because a class only resolves if its exact Java name appears in the table.
				package_io_fabric_sdk_android_services_network_mappings = new string[] {
					"io/fabric/sdk/android/services/network/DefaultHttpRequestFactory:Fabric.Services.Network.DefaultHttpRequestFactory",
					"io/fabric/sdk/android/services/network/HttpMethod:Fabric.Services.Network.HttpMethod",
					"io/fabric/sdk/android/services/network/HttpRequest:Fabric.Services.Network.HttpRequest",
					"io/fabric/sdk/android/services/network/HttpRequest$Base64:Fabric.Services.Network.HttpRequest/Base64",
					"io/fabric/sdk/android/services/network/HttpRequest$CloseOperation:Fabric.Services.Network.HttpRequest/CloseOperation",
					"io/fabric/sdk/android/services/network/HttpRequest$FlushOperation:Fabric.Services.Network.HttpRequest/FlushOperation",
					"io/fabric/sdk/android/services/network/HttpRequest$HttpRequestException:Fabric.Services.Network.HttpRequest/HttpRequestException",
					"io/fabric/sdk/android/services/network/HttpRequest$Operation:Fabric.Services.Network.HttpRequest/Operation",
					"io/fabric/sdk/android/services/network/HttpRequest$RequestOutputStream:Fabric.Services.Network.HttpRequest/RequestOutputStream",
					"io/fabric/sdk/android/services/network/NetworkUtils:Fabric.Services.Network.NetworkUtils",
					"io/fabric/sdk/android/services/network/UrlUtils:Fabric.Services.Network.UrlUtils",
				};
			}
			return Lookup (package_io_fabric_sdk_android_services_network_mappings, klass);
		}

		static Type lookup_io_fabric_sdk_android_services_persistence_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_persistence_mappings == null) {
				package_io_fabric_sdk_android_services_persistence_mappings = new string[] {
					"io/fabric/sdk/android/services/persistence/FileStoreImpl:Fabric.Services.Persistence.FileStoreImpl",
					"io/fabric/sdk/android/services/persistence/PreferenceStoreImpl:Fabric.Services.Persistence.PreferenceStoreImpl",
					"io/fabric/sdk/android/services/persistence/PreferenceStoreStrategy:Fabric.Services.Persistence.PreferenceStoreStrategy",
				};
			}
			return Lookup (package_io_fabric_sdk_android_services_persistence_mappings, klass);
		}

		static Type lookup_io_fabric_sdk_android_services_settings_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_settings_mappings == null) {
				// This is the largest table. It is still allocated only when a class from the
				// settings package is first looked up.
				package_io_fabric_sdk_android_services_settings_mappings = new string[] {
					"io/fabric/sdk/android/services/settings/AbstractAppSpiCall:Fabric.Services.Settings.AbstractAppSpiCall",
					"io/fabric/sdk/android/services/settings/AnalyticsSettingsData:Fabric.Services.Settings.AnalyticsSettingsData",
					"io/fabric/sdk/android/services/settings/AppIconSettingsData:Fabric.Services.Settings.AppIconSettingsData",
					"io/fabric/sdk/android/services/settings/AppRequestData:Fabric.Services.Settings.AppRequestData",
					"io/fabric/sdk/android/services/settings/AppSettingsData:Fabric.Services.Settings.AppSettingsData",
					"io/fabric/sdk/android/services/settings/BetaSettingsData:Fabric.Services.Settings.BetaSettingsData",
					"io/fabric/sdk/android/services/settings/CreateAppSpiCall:Fabric.Services.Settings.CreateAppSpiCall",
					"io/fabric/sdk/android/services/settings/FeaturesSettingsData:Fabric.Services.Settings.FeaturesSettingsData",
					"io/fabric/sdk/android/services/settings/IconRequest:Fabric.Services.Settings.IconRequest",
					"io/fabric/sdk/android/services/settings/PromptSettingsData:Fabric.Services.Settings.PromptSettingsData",
					"io/fabric/sdk/android/services/settings/SessionSettingsData:Fabric.Services.Settings.SessionSettingsData",
					"io/fabric/sdk/android/services/settings/Settings:Fabric.Services.Settings.Settings",
					"io/fabric/sdk/android/services/settings/Settings$LazyHolder:Fabric.Services.Settings.Settings/LazyHolder",
					"io/fabric/sdk/android/services/settings/SettingsCacheBehavior:Fabric.Services.Settings.SettingsCacheBehavior",
					"io/fabric/sdk/android/services/settings/SettingsData:Fabric.Services.Settings.SettingsData",
					"io/fabric/sdk/android/services/settings/SettingsJsonConstants:Fabric.Services.Settings.SettingsJsonConstants",
					"io/fabric/sdk/android/services/settings/SettingsRequest:Fabric.Services.Settings.SettingsRequest",
					"io/fabric/sdk/android/services/settings/UpdateAppSpiCall:Fabric.Services.Settings.UpdateAppSpiCall",
				};
			}
			return Lookup (package_io_fabric_sdk_android_services_settings_mappings, klass);
		}
	}
}
