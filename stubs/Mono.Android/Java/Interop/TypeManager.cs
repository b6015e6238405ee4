// Stands in for Java.Interop.TypeManager of the Xamarin.Android runtime: the map from Java class names to managed types.
using System;
using System.Collections.Generic;

namespace Java.Interop
{
	public static class TypeManager
	{
		static readonly Dictionary<string, List<Converter<string, Type>>> packageLookup = new Dictionary<string, List<Converter<string, Type>>> ();

		public static void RegisterPackages (string[] packages, Converter<string, Type>[] lookups)
		{
			if (packages.Length != lookups.Length)
				throw new ArgumentException ("Each package needs the lookup at the same index.", nameof (lookups));
			lock (packageLookup)
			{
				for (int i = 0; i < packages.Length; i++)
				{
					if (!packageLookup.TryGetValue (packages [i], out var list))
						packageLookup.Add (packages [i], list = new List<Converter<string, Type>> ());
					list.Add (lookups [i]);
				}
			}
		}

		/// <summary>
		/// Finds "javaType:Managed.Name" in a package's table. The tables write nested types as
		/// "Outer/Inner"; this runtime's Type.GetType reads them as "Outer+Inner".
		/// </summary>
		public static string LookupTypeMapping (string[] mappings, string javaType)
		{
			foreach (var entry in mappings)
			{
				if (entry.Length > javaType.Length && entry [javaType.Length] == ':' && entry.StartsWith (javaType, StringComparison.Ordinal))
					return entry.Substring (javaType.Length + 1).Replace ('/', '+');
			}
			return null;
		}

		/// <summary>
		/// The runtime's side: asks each lookup registered for the class's package, in order of
		/// registration, and gives the first managed type found.
		/// </summary>
		public static Type GetJavaToManagedType (string className)
		{
			int slash = className.LastIndexOf ('/');
			string package = slash < 0 ? "" : className.Substring (0, slash);
			Converter<string, Type>[] lookups;
			lock (packageLookup)
			{
				if (!packageLookup.TryGetValue (package, out var list))
					return null;
				lookups = list.ToArray ();
			}
			foreach (var lookup in lookups)
			{
				var type = lookup (className);
				if (type != null)
					return type;
			}
			return null;
		}
	}
}
