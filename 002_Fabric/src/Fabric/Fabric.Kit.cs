using System;
using Android.Runtime;

namespace Fabric {
	[global::Android.Runtime.Register ("io/fabric/sdk/android/Kit", DoNotGenerateAcw=true)]
	public abstract class Kit : global::Java.Lang.Object
	{
		protected Kit (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
