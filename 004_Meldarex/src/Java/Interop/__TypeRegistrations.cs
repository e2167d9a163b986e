/*
 * Registers empty package and converter lists with the type manager, and resolves mapped Java type
 * names to .NET types.
 */
namespace Java.Interop
{
	class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			global::Java.Interop.TypeManager.RegisterPackages (
				new string[] {
				},
				new global::System.Converter<string, global::System.Type> [] {
				}
			);
		}

		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			var type = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			// An unmapped Java name returns null here, because Type.GetType rejects a null name.
			if (type == null)
				return null;
			return global::System.Type.GetType (type);
		}
	}
}
