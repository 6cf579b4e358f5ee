using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Copies an object with its arrays and nested plain objects, so a changed copy (a cloned skill
/// buff, a push force, the per-run sound list of a state) leaves the original as it was. Engine
/// objects, strings and delegates are shared, not copied.
/// </summary>
public static class CloneObject
{
	static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

	public static object Clone(object obj)
	{
		return Clone(obj, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
	}

	static object Clone(object obj, Dictionary<object, object> done)
	{
		if (obj == null)
		{
			return null;
		}
		Type type = obj.GetType();
		if (type.IsPrimitive || type.IsEnum || obj is string || obj is Delegate || obj is UnityEngine.Object)
		{
			return obj;
		}
		object copy;
		if (done.TryGetValue(obj, out copy))
		{
			return copy;
		}
		if (type.IsArray)
		{
			Array source = (Array)obj;
			Array array = (Array)source.Clone();
			done[obj] = array;
			if (array.Rank == 1 && !type.GetElementType().IsPrimitive)
			{
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(Clone(source.GetValue(i), done), i);
				}
			}
			return array;
		}
		copy = memberwiseClone.Invoke(obj, null);
		done[obj] = copy;
		for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.FieldType.IsPrimitive || field.FieldType.IsEnum)
				{
					continue;
				}
				field.SetValue(copy, Clone(field.GetValue(obj), done));
			}
		}
		return copy;
	}
}
