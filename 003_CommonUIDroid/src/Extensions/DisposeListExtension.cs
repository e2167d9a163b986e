/*
 * Uses reflection to clear a non-public instance list field of a bindable object, searching the
 * object's type and then each base type. Nothing happens when no such field exists or its value is
 * not an IList.
 */
using System;
using System.Collections;
using System.Reflection;
using Xamarin.Forms;

namespace Common.UI.Droid.Extensions
{
	public static class DisposeListExtension
	{
		public static void ClearListFieldInvocations(this BindableObject obj, string fieldName)
		{
			FieldInfo listField = GetCustomField(obj.GetType(), fieldName);

			if (listField == null)
			{
				return;
			}

			if (listField.GetValue(obj) is IList list)
			{
				list.Clear();
			}
		}

		static FieldInfo GetCustomField(this Type type, string fieldName)
		{
			FieldInfo listField = null;

			// The most derived declaring type wins, so a same-named field in a subclass hides one
			// in its base.
			while (type != null)
			{
				listField = type.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);

				if (listField != null)
					break;

				type = type.BaseType;
			}

			return listField;
		}
	}
}
