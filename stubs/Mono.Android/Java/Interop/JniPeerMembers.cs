// Stands in for the peer-member surface of Java.Interop (JniPeerMembers, JniType, JniObjectReference, JniArgumentValue).
// No Java VM runs in this process, so resolving a Java class fails as it would in a VM without that class.
using System;

namespace Java.Interop
{
	public struct JniObjectReference
	{
		public IntPtr Handle { get; }
	}

	public struct JniArgumentValue
	{
		readonly IntPtr l;

		public JniArgumentValue (IntPtr value)
		{
			l = value;
		}
	}

	public sealed class JniType
	{
		public JniType (string classname)
		{
			throw global::Android.Runtime.JniHandles.NoClass (classname);
		}

		public JniObjectReference PeerReference { get; }
	}

	public class JniPeerMembers
	{
		JniType jniPeerType;

		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			InstanceMethods = new JniInstanceMethods (this);
			StaticMethods = new JniStaticMethods (this);
		}

		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }

		public JniType JniPeerType => jniPeerType ?? (jniPeerType = new JniType (JniPeerTypeName));
	}

	public sealed class JniInstanceMethods
	{
		readonly JniPeerMembers members;

		internal JniInstanceMethods (JniPeerMembers members)
		{
			this.members = members;
		}

		// Every call starts from the Java class; resolving it is what fails here.
		Exception Unbound (string member)
		{
			var type = members.JniPeerType;
			return new Java.Lang.Exception ("java.lang.NoSuchMethodError: " + members.JniPeerTypeName + "." + member);
		}

		public unsafe JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType, JniArgumentValue* parameters)
		{
			throw Unbound ("<init>" + constructorSignature);
		}

		public unsafe void FinishCreateInstance (string constructorSignature, Java.Lang.Object self, JniArgumentValue* parameters)
		{
			throw Unbound ("<init>" + constructorSignature);
		}

		public unsafe JniObjectReference InvokeVirtualObjectMethod (string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters)
		{
			throw Unbound (encodedMember);
		}

		public unsafe bool InvokeVirtualBooleanMethod (string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters)
		{
			throw Unbound (encodedMember);
		}
	}

	public sealed class JniStaticMethods
	{
		readonly JniPeerMembers members;

		internal JniStaticMethods (JniPeerMembers members)
		{
			this.members = members;
		}

		public unsafe JniObjectReference InvokeObjectMethod (string encodedMember, JniArgumentValue* parameters)
		{
			var type = members.JniPeerType;
			throw new Java.Lang.Exception ("java.lang.NoSuchMethodError: " + members.JniPeerTypeName + "." + encodedMember);
		}
	}
}

namespace Android.Runtime
{
	public class XAPeerMembers : Java.Interop.JniPeerMembers
	{
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType)
			: base (jniPeerTypeName, managedPeerType)
		{
		}
	}
}
