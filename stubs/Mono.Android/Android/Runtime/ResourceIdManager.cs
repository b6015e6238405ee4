// Stands in for Android.Runtime.ResourceIdManager of Xamarin.Android: lets the app's Resource class overwrite the ids of its libraries.
using System;
using System.Reflection;

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		static bool id_initialized;

		/// <summary>
		/// Once per process: finds the assembly marked as the application's resource designer
		/// and runs its Resource class's UpdateIdValues, which writes the app's ids into the
		/// library Resource fields.
		/// </summary>
		public static void UpdateIdValues ()
		{
			lock (typeof (ResourceIdManager))
			{
				if (id_initialized)
					return;
				id_initialized = true;
			}
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies ())
			{
				var designer = (ResourceDesignerAttribute) Attribute.GetCustomAttribute (assembly, typeof (ResourceDesignerAttribute));
				if (designer == null || !designer.IsApplication)
					continue;
				assembly.GetType (designer.FullName)?.GetMethod ("UpdateIdValues", BindingFlags.Public | BindingFlags.Static)?.Invoke (null, null);
				return;
			}
		}
	}

	[AttributeUsage (AttributeTargets.Assembly)]
	public sealed class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute (string fullName)
		{
			FullName = fullName;
		}

		public string FullName { get; }
		public bool IsApplication { get; set; }
	}
}
