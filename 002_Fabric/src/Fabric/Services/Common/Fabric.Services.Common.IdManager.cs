/*
 * Exposes a Java identifier-manager class and its nested enum to managed code, forwarding each
 * property and method to the Java method with the same name and JNI signature through the shared
 * _members table. Results come back as managed types: strings, a map keyed by the nested enum, a
 * primitive bool or a boxed Boolean. Calls also run the other way: each Register attribute names a
 * Get...Handler that lazily builds and caches a delegate to an n_ method. That n_ method finds the
 * managed peer for the Java handle and calls the virtual member, so a managed subclass override
 * answers Java callers. DeviceIdentifierType reads its constants through static field IDs that are
 * looked up once and then cached.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Fabric.Services.Common {
	[global::Android.Runtime.Register ("io/fabric/sdk/android/services/common/IdManager", DoNotGenerateAcw=true)]
	public class IdManager : global::Java.Lang.Object
	{
		/// <summary>
		/// Each cb_ field caches the delegate that its Get...Handler builds, so the marshalling
		/// wrapper is created once; null means it has not been built yet.
		/// </summary>
		static Delegate cb_getAdvertisingId;
		static Delegate cb_getAndroidId;
		static Delegate cb_getAppIdentifier;
		static Delegate cb_getAppInstallIdentifier;
		static Delegate cb_getBluetoothMacAddress;
		static Delegate cb_getDeviceIdentifiers;
		static Delegate cb_getInstallerPackageName;
		static Delegate cb_getModelName;
		static Delegate cb_getOsBuildVersionString;
		static Delegate cb_getOsDisplayVersionString;
		static Delegate cb_getOsVersionString;
		static Delegate cb_getSerialNumber;
		static Delegate cb_getTelephonyId;
		static Delegate cb_getWifiMacAddress;
		static Delegate cb_canCollectUserIds;
		static Delegate cb_createIdHeaderValue_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_isLimitAdTrackingEnabled;
		static Delegate cb_shouldCollectHardwareIds;
#pragma warning disable 1591

		/// <summary>
		/// Raw handle of the Java class resolved through _members; the nested enum uses the same
		/// pattern against its own member table.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands base-class helpers the shared _members table, so they resolve members against this
		/// Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base object which Java class and managed type
		/// this binding stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java reference that already exists; transfer decides whether this peer takes
		/// ownership of the handle or leaves it with the caller.
		/// </summary>
		protected IdManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Ljava/util/Collection;)V", "")]
		public unsafe IdManager (global::Android.Content.Context appContext, string appIdentifier, string appInstallIdentifier, global::System.Collections.Generic.ICollection<global::Fabric.Kit> kits)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the Java object already exists, for example when Java
			// constructed it and is activating this managed peer, so creating another would leave
			// the first one unbound.
			if (Handle != IntPtr.Zero)
				return;
		
			// NewString and ToLocalJniHandle each produce a local JNI reference; the finally block
			// deletes all three, so none leak even if construction throws.
			IntPtr native_appIdentifier = JNIEnv.NewString (appIdentifier);
			IntPtr native_appInstallIdentifier = JNIEnv.NewString (appInstallIdentifier);
			IntPtr native_kits = global::Android.Runtime.JavaCollection<global::Fabric.Kit>.ToLocalJniHandle (kits);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// A null context is sent as IntPtr.Zero, which Java receives as null.
				__args [0] = new JniArgumentValue (appContext == null ? IntPtr.Zero : ((global::Java.Lang.Object) appContext).Handle);
				__args [1] = new JniArgumentValue (native_appIdentifier);
				__args [2] = new JniArgumentValue (native_appInstallIdentifier);
				__args [3] = new JniArgumentValue (native_kits);
				// For a managed subclass, StartCreateInstance only allocates the Java object and
				// FinishCreateInstance later runs its constructor; setting the handle in between
				// lets callbacks made during construction find this managed instance. For this
				// exact type, the object is fully built in the first step.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Ljava/util/Collection;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Ljava/util/Collection;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_appIdentifier);
				JNIEnv.DeleteLocalRef (native_appInstallIdentifier);
				JNIEnv.DeleteLocalRef (native_kits);
			}
		}
	
		/// <summary>
		/// Connector named in the AdvertisingId Register attribute, used when a managed override
		/// must be reachable from Java; the other Get...Handler methods follow the same pattern.
		/// </summary>
		static Delegate GetGetAdvertisingIdHandler ()
		{
			if (cb_getAdvertisingId == null)
				cb_getAdvertisingId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAdvertisingId);
			return cb_getAdvertisingId;
		}
	
		/// <summary>
		/// Java calls this with its env pointer and the Java this; GetObject finds the managed peer
		/// without taking ownership of the borrowed reference. The property value goes back as a
		/// new local string reference, and a null managed string becomes a Java null.
		/// </summary>
		static IntPtr n_GetAdvertisingId (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AdvertisingId);
		}
	
		public unsafe virtual string AdvertisingId {
			[global::Android.Runtime.Register ("getAdvertisingId", "()Ljava/lang/String;", "GetGetAdvertisingIdHandler")]
			get {
				// For this exact type the call dispatches virtually, but for a managed subclass it
				// dispatches nonvirtually, so an override that calls base reaches the Java body
				// instead of recursing. GetString takes ownership of the returned local reference
				// and yields null for a Java null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getAdvertisingId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetAndroidIdHandler ()
		{
			if (cb_getAndroidId == null)
				cb_getAndroidId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAndroidId);
			return cb_getAndroidId;
		}
	
		static IntPtr n_GetAndroidId (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AndroidId);
		}
	
		public unsafe virtual string AndroidId {
			[global::Android.Runtime.Register ("getAndroidId", "()Ljava/lang/String;", "GetGetAndroidIdHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getAndroidId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetAppIdentifierHandler ()
		{
			if (cb_getAppIdentifier == null)
				cb_getAppIdentifier = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAppIdentifier);
			return cb_getAppIdentifier;
		}
	
		static IntPtr n_GetAppIdentifier (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AppIdentifier);
		}
	
		public unsafe virtual string AppIdentifier {
			[global::Android.Runtime.Register ("getAppIdentifier", "()Ljava/lang/String;", "GetGetAppIdentifierHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getAppIdentifier.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetAppInstallIdentifierHandler ()
		{
			if (cb_getAppInstallIdentifier == null)
				cb_getAppInstallIdentifier = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAppInstallIdentifier);
			return cb_getAppInstallIdentifier;
		}
	
		static IntPtr n_GetAppInstallIdentifier (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AppInstallIdentifier);
		}
	
		public unsafe virtual string AppInstallIdentifier {
			[global::Android.Runtime.Register ("getAppInstallIdentifier", "()Ljava/lang/String;", "GetGetAppInstallIdentifierHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getAppInstallIdentifier.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetBluetoothMacAddressHandler ()
		{
			if (cb_getBluetoothMacAddress == null)
				cb_getBluetoothMacAddress = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBluetoothMacAddress);
			return cb_getBluetoothMacAddress;
		}
	
		static IntPtr n_GetBluetoothMacAddress (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).BluetoothMacAddress);
		}
	
		public unsafe virtual string BluetoothMacAddress {
			[global::Android.Runtime.Register ("getBluetoothMacAddress", "()Ljava/lang/String;", "GetGetBluetoothMacAddressHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getBluetoothMacAddress.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetDeviceIdentifiersHandler ()
		{
			if (cb_getDeviceIdentifiers == null)
				cb_getDeviceIdentifiers = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDeviceIdentifiers);
			return cb_getDeviceIdentifiers;
		}
	
		static IntPtr n_GetDeviceIdentifiers (IntPtr jnienv, IntPtr native__this)
		{
			// The override's managed dictionary is turned into a local Java map handle keyed by
			// DeviceIdentifierType and returned to Java as the method result.
			return global::Android.Runtime.JavaDictionary<global::Fabric.Services.Common.IdManager.DeviceIdentifierType, string>.ToLocalJniHandle (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DeviceIdentifiers);
		}
	
		public unsafe virtual global::System.Collections.Generic.IDictionary<global::Fabric.Services.Common.IdManager.DeviceIdentifierType, string> DeviceIdentifiers {
			[global::Android.Runtime.Register ("getDeviceIdentifiers", "()Ljava/util/Map;", "GetGetDeviceIdentifiersHandler")]
			get {
				// FromJniHandle wraps the returned java.util.Map as a managed dictionary and takes
				// ownership of the local reference.
				return global::Android.Runtime.JavaDictionary<global::Fabric.Services.Common.IdManager.DeviceIdentifierType, string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getDeviceIdentifiers.()Ljava/util/Map;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		/// <summary>
		/// InstallerPackageName, ModelName, the three OS version strings, SerialNumber, TelephonyId
		/// and WifiMacAddress all repeat the AdvertisingId string round trip in both directions.
		/// </summary>
		static Delegate GetGetInstallerPackageNameHandler ()
		{
			if (cb_getInstallerPackageName == null)
				cb_getInstallerPackageName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInstallerPackageName);
			return cb_getInstallerPackageName;
		}
	
		static IntPtr n_GetInstallerPackageName (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).InstallerPackageName);
		}
	
		public unsafe virtual string InstallerPackageName {
			[global::Android.Runtime.Register ("getInstallerPackageName", "()Ljava/lang/String;", "GetGetInstallerPackageNameHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getInstallerPackageName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetModelNameHandler ()
		{
			if (cb_getModelName == null)
				cb_getModelName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetModelName);
			return cb_getModelName;
		}
	
		static IntPtr n_GetModelName (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ModelName);
		}
	
		public unsafe virtual string ModelName {
			[global::Android.Runtime.Register ("getModelName", "()Ljava/lang/String;", "GetGetModelNameHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getModelName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetOsBuildVersionStringHandler ()
		{
			if (cb_getOsBuildVersionString == null)
				cb_getOsBuildVersionString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOsBuildVersionString);
			return cb_getOsBuildVersionString;
		}
	
		static IntPtr n_GetOsBuildVersionString (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OsBuildVersionString);
		}
	
		public unsafe virtual string OsBuildVersionString {
			[global::Android.Runtime.Register ("getOsBuildVersionString", "()Ljava/lang/String;", "GetGetOsBuildVersionStringHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getOsBuildVersionString.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetOsDisplayVersionStringHandler ()
		{
			if (cb_getOsDisplayVersionString == null)
				cb_getOsDisplayVersionString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOsDisplayVersionString);
			return cb_getOsDisplayVersionString;
		}
	
		static IntPtr n_GetOsDisplayVersionString (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OsDisplayVersionString);
		}
	
		public unsafe virtual string OsDisplayVersionString {
			[global::Android.Runtime.Register ("getOsDisplayVersionString", "()Ljava/lang/String;", "GetGetOsDisplayVersionStringHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getOsDisplayVersionString.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetOsVersionStringHandler ()
		{
			if (cb_getOsVersionString == null)
				cb_getOsVersionString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOsVersionString);
			return cb_getOsVersionString;
		}
	
		static IntPtr n_GetOsVersionString (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OsVersionString);
		}
	
		public unsafe virtual string OsVersionString {
			[global::Android.Runtime.Register ("getOsVersionString", "()Ljava/lang/String;", "GetGetOsVersionStringHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getOsVersionString.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetSerialNumberHandler ()
		{
			if (cb_getSerialNumber == null)
				cb_getSerialNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSerialNumber);
			return cb_getSerialNumber;
		}
	
		static IntPtr n_GetSerialNumber (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SerialNumber);
		}
	
		public unsafe virtual string SerialNumber {
			[global::Android.Runtime.Register ("getSerialNumber", "()Ljava/lang/String;", "GetGetSerialNumberHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSerialNumber.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetTelephonyIdHandler ()
		{
			if (cb_getTelephonyId == null)
				cb_getTelephonyId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTelephonyId);
			return cb_getTelephonyId;
		}
	
		static IntPtr n_GetTelephonyId (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).TelephonyId);
		}
	
		public unsafe virtual string TelephonyId {
			[global::Android.Runtime.Register ("getTelephonyId", "()Ljava/lang/String;", "GetGetTelephonyIdHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getTelephonyId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetGetWifiMacAddressHandler ()
		{
			if (cb_getWifiMacAddress == null)
				cb_getWifiMacAddress = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWifiMacAddress);
			return cb_getWifiMacAddress;
		}
	
		static IntPtr n_GetWifiMacAddress (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).WifiMacAddress);
		}
	
		public unsafe virtual string WifiMacAddress {
			[global::Android.Runtime.Register ("getWifiMacAddress", "()Ljava/lang/String;", "GetGetWifiMacAddressHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getWifiMacAddress.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	
		static Delegate GetCanCollectUserIdsHandler ()
		{
			if (cb_canCollectUserIds == null)
				cb_canCollectUserIds = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CanCollectUserIds);
			return cb_canCollectUserIds;
		}
	
		static bool n_CanCollectUserIds (IntPtr jnienv, IntPtr native__this)
		{
			return Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CanCollectUserIds ();
		}
	
		[global::Android.Runtime.Register ("canCollectUserIds", "()Z", "GetCanCollectUserIdsHandler")]
		public unsafe virtual bool CanCollectUserIds ()
		{
			// A primitive boolean comes back by value, so there is no reference to release.
			return _members.InstanceMethods.InvokeVirtualBooleanMethod ("canCollectUserIds.()Z", this, null);
		}
	
		static Delegate GetCreateIdHeaderValue_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_createIdHeaderValue_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_createIdHeaderValue_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateIdHeaderValue_Ljava_lang_String_Ljava_lang_String_);
			return cb_createIdHeaderValue_Ljava_lang_String_Ljava_lang_String_;
		}
	
		/// <summary>
		/// For a Java caller, both string arguments are borrowed references that Java owns, so
		/// GetString uses DoNotTransfer and leaves them for Java to release; the managed result
		/// goes back as a new local reference.
		/// </summary>
		static IntPtr n_CreateIdHeaderValue_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_apiKey, IntPtr native_packageName)
		{
			global::Fabric.Services.Common.IdManager __this = global::Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string apiKey = JNIEnv.GetString (native_apiKey, JniHandleOwnership.DoNotTransfer);
			string packageName = JNIEnv.GetString (native_packageName, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.CreateIdHeaderValue (apiKey, packageName));
		}
	
		[global::Android.Runtime.Register ("createIdHeaderValue", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetCreateIdHeaderValue_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual string CreateIdHeaderValue (string apiKey, string packageName)
		{
			// Both arguments become local references that the finally block releases, whether the
			// Java call returns or throws.
			IntPtr native_apiKey = JNIEnv.NewString (apiKey);
			IntPtr native_packageName = JNIEnv.NewString (packageName);
			try {
				// The argument block lives on the stack for this call only; its order must match
				// the (String, String) signature, with apiKey first and packageName second.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_apiKey);
				__args [1] = new JniArgumentValue (native_packageName);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("createIdHeaderValue.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_apiKey);
				JNIEnv.DeleteLocalRef (native_packageName);
			}
		}
	
		static Delegate GetIsLimitAdTrackingEnabledHandler ()
		{
			if (cb_isLimitAdTrackingEnabled == null)
				cb_isLimitAdTrackingEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_IsLimitAdTrackingEnabled);
			return cb_isLimitAdTrackingEnabled;
		}
	
		/// <summary>
		/// The Java return type is a boxed Boolean, so the managed Java.Lang.Boolean is converted
		/// to a local handle; a null result stays null, which gives Java a third state besides true
		/// and false.
		/// </summary>
		static IntPtr n_IsLimitAdTrackingEnabled (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsLimitAdTrackingEnabled ());
		}
	
		[global::Android.Runtime.Register ("isLimitAdTrackingEnabled", "()Ljava/lang/Boolean;", "GetIsLimitAdTrackingEnabledHandler")]
		public unsafe virtual global::Java.Lang.Boolean IsLimitAdTrackingEnabled ()
		{
			// GetObject wraps the returned Boolean object; a Java null comes back as a managed
			// null, so callers must check for it before reading the value.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (_members.InstanceMethods.InvokeVirtualObjectMethod ("isLimitAdTrackingEnabled.()Ljava/lang/Boolean;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}
	
		static Delegate GetShouldCollectHardwareIdsHandler ()
		{
			if (cb_shouldCollectHardwareIds == null)
				cb_shouldCollectHardwareIds = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ShouldCollectHardwareIds);
			return cb_shouldCollectHardwareIds;
		}
	
		static bool n_ShouldCollectHardwareIds (IntPtr jnienv, IntPtr native__this)
		{
			return Java.Lang.Object.GetObject<Fabric.Services.Common.IdManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ShouldCollectHardwareIds ();
		}
	
		/// <summary>
		/// Protected, so only subclasses can call or override it from managed code; Java callers
		/// still reach an override through GetShouldCollectHardwareIdsHandler.
		/// </summary>
		[global::Android.Runtime.Register ("shouldCollectHardwareIds", "()Z", "GetShouldCollectHardwareIdsHandler")]
		protected unsafe virtual bool ShouldCollectHardwareIds ()
		{
			return _members.InstanceMethods.InvokeVirtualBooleanMethod ("shouldCollectHardwareIds.()Z", this, null);
		}
	
		/// <summary>
		/// Member table for this Java class: every instance call above resolves and caches its
		/// method ID here, keyed by the name-and-signature string. A mistyped signature therefore
		/// fails only on the first call that uses it.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("io/fabric/sdk/android/services/common/IdManager", typeof (IdManager));

		/// <summary>
		/// Wraps a Java enum; instances come only from the static constant properties, ValueOf or
		/// Values.
		/// </summary>
		[global::Android.Runtime.Register ("io/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType", DoNotGenerateAcw=true)]
		public sealed class DeviceIdentifierType : global::Java.Lang.Enum {

			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal, so managed code cannot make new enum values and can only wrap Java
			/// constants that already exist.
			/// </summary>
			internal DeviceIdentifierType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	
			/// <summary>
			/// Zero until the first read; the field ID is looked up once and reused, while the
			/// constant itself is fetched and wrapped on every access.
			/// </summary>
			static IntPtr ANDROID_ADVERTISING_ID_ID;
			[global::Android.Runtime.Register ("ANDROID_ADVERTISING_ID")]
			public static global::Fabric.Services.Common.IdManager.DeviceIdentifierType AndroidAdvertisingId {
				get {
					if (ANDROID_ADVERTISING_ID_ID == IntPtr.Zero)
						ANDROID_ADVERTISING_ID_ID = JNIEnv.GetStaticFieldID (class_ref, "ANDROID_ADVERTISING_ID", "Lio/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ANDROID_ADVERTISING_ID_ID);
					// GetObject takes ownership of the local reference returned by
					// GetStaticObjectField and returns the managed peer for that constant.
					return global::Java.Lang.Object.GetObject<global::Fabric.Services.Common.IdManager.DeviceIdentifierType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

	
			static IntPtr ANDROID_DEVICE_ID_ID;
			[global::Android.Runtime.Register ("ANDROID_DEVICE_ID")]
			public static global::Fabric.Services.Common.IdManager.DeviceIdentifierType AndroidDeviceId {
				get {
					if (ANDROID_DEVICE_ID_ID == IntPtr.Zero)
						ANDROID_DEVICE_ID_ID = JNIEnv.GetStaticFieldID (class_ref, "ANDROID_DEVICE_ID", "Lio/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ANDROID_DEVICE_ID_ID);
					return global::Java.Lang.Object.GetObject<global::Fabric.Services.Common.IdManager.DeviceIdentifierType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

	
			static IntPtr ANDROID_ID_ID;
			[global::Android.Runtime.Register ("ANDROID_ID")]
			public static global::Fabric.Services.Common.IdManager.DeviceIdentifierType AndroidId {
				get {
					if (ANDROID_ID_ID == IntPtr.Zero)
						ANDROID_ID_ID = JNIEnv.GetStaticFieldID (class_ref, "ANDROID_ID", "Lio/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ANDROID_ID_ID);
					return global::Java.Lang.Object.GetObject<global::Fabric.Services.Common.IdManager.DeviceIdentifierType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

	
			static IntPtr ANDROID_SERIAL_ID;
			[global::Android.Runtime.Register ("ANDROID_SERIAL")]
			public static global::Fabric.Services.Common.IdManager.DeviceIdentifierType AndroidSerial {
				get {
					if (ANDROID_SERIAL_ID == IntPtr.Zero)
						ANDROID_SERIAL_ID = JNIEnv.GetStaticFieldID (class_ref, "ANDROID_SERIAL", "Lio/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ANDROID_SERIAL_ID);
					return global::Java.Lang.Object.GetObject<global::Fabric.Services.Common.IdManager.DeviceIdentifierType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

	
			static IntPtr BLUETOOTH_MAC_ADDRESS_ID;
			[global::Android.Runtime.Register ("BLUETOOTH_MAC_ADDRESS")]
			public static global::Fabric.Services.Common.IdManager.DeviceIdentifierType BluetoothMacAddress {
				get {
					if (BLUETOOTH_MAC_ADDRESS_ID == IntPtr.Zero)
						BLUETOOTH_MAC_ADDRESS_ID = JNIEnv.GetStaticFieldID (class_ref, "BLUETOOTH_MAC_ADDRESS", "Lio/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, BLUETOOTH_MAC_ADDRESS_ID);
					return global::Java.Lang.Object.GetObject<global::Fabric.Services.Common.IdManager.DeviceIdentifierType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

	
			/// <summary>
			/// The remaining constants repeat this pattern with only the field name changed; each
			/// name must match the Java constant exactly, or the lookup fails on first access.
			/// </summary>
			static IntPtr FONT_TOKEN_ID;
			[global::Android.Runtime.Register ("FONT_TOKEN")]
			public static global::Fabric.Services.Common.IdManager.DeviceIdentifierType FontToken {
				get {
					if (FONT_TOKEN_ID == IntPtr.Zero)
						FONT_TOKEN_ID = JNIEnv.GetStaticFieldID (class_ref, "FONT_TOKEN", "Lio/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, FONT_TOKEN_ID);
					return global::Java.Lang.Object.GetObject<global::Fabric.Services.Common.IdManager.DeviceIdentifierType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

	
			static IntPtr WIFI_MAC_ADDRESS_ID;
			[global::Android.Runtime.Register ("WIFI_MAC_ADDRESS")]
			public static global::Fabric.Services.Common.IdManager.DeviceIdentifierType WifiMacAddress {
				get {
					if (WIFI_MAC_ADDRESS_ID == IntPtr.Zero)
						WIFI_MAC_ADDRESS_ID = JNIEnv.GetStaticFieldID (class_ref, "WIFI_MAC_ADDRESS", "Lio/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, WIFI_MAC_ADDRESS_ID);
					return global::Java.Lang.Object.GetObject<global::Fabric.Services.Common.IdManager.DeviceIdentifierType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lio/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType;", "")]
			public static unsafe global::Fabric.Services.Common.IdManager.DeviceIdentifierType ValueOf (string name)
			{
				// The name goes to the Java enum's valueOf, which matches constant names exactly,
				// so "ANDROID_ID" yields AndroidId. An unknown name throws
				// IllegalArgumentException and a null name throws NullPointerException. The local
				// string reference is freed in finally.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					// This is a static call with no instance, so it goes through StaticMethods.
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lio/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType;", __args);
					return global::Java.Lang.Object.GetObject<global::Fabric.Services.Common.IdManager.DeviceIdentifierType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

	
			static IntPtr protobufIndex_ID;
			[global::Android.Runtime.Register ("protobufIndex")]
			public int ProtobufIndex {
				get {
					// Instance int field on each enum constant; one field ID serves every constant
					// and is cached after first use.
					if (protobufIndex_ID == IntPtr.Zero)
						protobufIndex_ID = JNIEnv.GetFieldID (class_ref, "protobufIndex", "I");
					// Reads go to the Java field every time, so no managed copy can go stale.
					return JNIEnv.GetIntField (Handle, protobufIndex_ID);
				}
				set {
					if (protobufIndex_ID == IntPtr.Zero)
						protobufIndex_ID = JNIEnv.GetFieldID (class_ref, "protobufIndex", "I");
					// Writes straight into the Java constant; because each constant is a single
					// shared object, the new value is seen by every holder of it, Java code
					// included.
					JNIEnv.SetField (Handle, protobufIndex_ID, value);
				}
			}

			[global::Android.Runtime.Register ("values", "()[Lio/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType;", "")]
			public static unsafe global::Fabric.Services.Common.IdManager.DeviceIdentifierType[] Values ()
			{
				// The Java enum's values() returns a new array on each call; GetArray copies it
				// into a managed array of wrappers and releases the local reference, so changing
				// the result leaves the enum untouched.
				return (global::Fabric.Services.Common.IdManager.DeviceIdentifierType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lio/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Fabric.Services.Common.IdManager.DeviceIdentifierType));
			}

			/// <summary>
			/// Member table for the nested Java class, separate from the outer one; class_ref and
			/// the static calls above resolve against it.
			/// </summary>
			internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("io/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType", typeof (DeviceIdentifierType));

		}
#pragma warning restore 1591
	}
}
