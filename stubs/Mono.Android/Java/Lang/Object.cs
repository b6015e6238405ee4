// Stands in for the Java.Lang peer classes of Xamarin.Android (Object, Enum, Boolean, Exception), over the managed reference table.
using System;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));

		public Object ()
		{
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			SetHandle (handle, transfer);
		}

		public IntPtr Handle { get; private set; }

		public virtual Java.Interop.JniPeerMembers JniPeerMembers => _members;

		protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;

		protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			Handle = value;
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class
		{
			return (T) JniHandles.Take (handle, transfer);
		}

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class
		{
			return GetObject<T> (handle, transfer);
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			if (Handle != IntPtr.Zero)
				JniHandles.Delete (Handle);
			Handle = IntPtr.Zero;
		}
	}

	public abstract class Enum : Object
	{
		protected Enum (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public sealed class Boolean : Object
	{
	}

	public class Exception : System.Exception
	{
		public Exception (string message)
			: base (message)
		{
		}
	}
}
