// Stands in for the JNI helpers of Xamarin.Android (Android.Runtime.JNIEnv and friends). No Java VM runs in this
// process: references are kept in a managed table, and anything that needs a Java class fails as a VM without it would.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	static class JniHandles
	{
		static readonly Dictionary<IntPtr, object> table = new Dictionary<IntPtr, object> ();
		static long last;

		internal static IntPtr New (object value)
		{
			if (value == null)
				return IntPtr.Zero;
			lock (table)
			{
				var handle = new IntPtr (++last);
				table.Add (handle, value);
				return handle;
			}
		}

		internal static object Take (IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle == IntPtr.Zero)
				return null;
			lock (table)
			{
				if (!table.TryGetValue (handle, out var value))
					throw new ArgumentException ("Not a live JNI reference: 0x" + handle.ToString ("x"), nameof (handle));
				if (transfer != JniHandleOwnership.DoNotTransfer)
					table.Remove (handle);
				return value;
			}
		}

		internal static void Delete (IntPtr handle)
		{
			lock (table)
				table.Remove (handle);
		}

		internal static Java.Lang.Exception NoClass (string jniName)
		{
			return new Java.Lang.Exception ("java.lang.NoClassDefFoundError: " + jniName);
		}
	}

	public static class JNIEnv
	{
		public static IntPtr NewString (string text)
		{
			return JniHandles.New (text);
		}

		public static string GetString (IntPtr value, JniHandleOwnership transfer)
		{
			return (string) JniHandles.Take (value, transfer);
		}

		public static void DeleteLocalRef (IntPtr handle)
		{
			JniHandles.Delete (handle);
		}

		public static IntPtr ToLocalJniHandle (Java.Lang.Object value)
		{
			return JniHandles.New (value);
		}

		public static Array GetArray (IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
		{
			var source = (Array) JniHandles.Take (array_ptr, transfer);
			if (source == null)
				return null;
			var result = Array.CreateInstance (element_type, source.Length);
			Array.Copy (source, result, source.Length);
			return result;
		}

		// Field ids come from a Java class, and no Java class is loaded here.
		public static IntPtr GetFieldID (IntPtr jclass, string name, string sig)
		{
			throw new Java.Lang.Exception ("java.lang.NoSuchFieldError: " + name);
		}

		public static IntPtr GetStaticFieldID (IntPtr jclass, string name, string sig)
		{
			throw new Java.Lang.Exception ("java.lang.NoSuchFieldError: " + name);
		}

		public static IntPtr GetStaticObjectField (IntPtr jclass, IntPtr jfieldID)
		{
			throw new ArgumentException ("Not a field id.", nameof (jfieldID));
		}

		public static int GetIntField (IntPtr jobject, IntPtr jfieldID)
		{
			throw new ArgumentException ("Not a field id.", nameof (jfieldID));
		}

		public static void SetField (IntPtr jobject, IntPtr jfieldID, int val)
		{
			throw new ArgumentException ("Not a field id.", nameof (jfieldID));
		}
	}

	public static class JNINativeWrapper
	{
		// The runtime wraps a callback so that a managed exception reaches the Java caller; with
		// no Java caller the callback is used as it is.
		public static Delegate CreateDelegate (Delegate dlg)
		{
			return dlg;
		}
	}

	public static class JavaCollection<T>
	{
		public static IntPtr ToLocalJniHandle (ICollection<T> items)
		{
			return JniHandles.New (items);
		}
	}

	public static class JavaDictionary<K, V>
	{
		public static IntPtr ToLocalJniHandle (IDictionary<K, V> dictionary)
		{
			return JniHandles.New (dictionary);
		}

		public static IDictionary<K, V> FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			return (IDictionary<K, V>) JniHandles.Take (handle, transfer);
		}
	}
}
