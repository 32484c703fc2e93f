// Stand-in for the Unity engine host: the engine's field serialization (public and [SerializeField] fields), used by JsonUtility, by views read from Resources and by Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	internal static class Serializer
	{
		/// <summary>Fields the engine keeps: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
		public static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.Name.Contains("<")) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
				}
			}
		}

		static bool IsList(Type t) { return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)); }
		static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

		public static JsonNode Write(object value, Type type)
		{
			// Engine objects are written as null here, whereas Unity's JsonUtility writes them as
			// an instanceID.
			if (value == null || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return null;
			if (type.IsEnum) return JsonValue.Create(System.Convert.ToInt32(value));
			if (type == typeof(string)) return JsonValue.Create((string)value);
			if (type == typeof(bool)) return JsonValue.Create((bool)value);
			if (type == typeof(long)) return JsonValue.Create((long)value);
			// A float goes out as a double here, so 0.1f is written with its full double digits,
			// whereas Unity's JsonUtility writes 0.1.
			if (type.IsPrimitive || type == typeof(decimal)) return JsonValue.Create(System.Convert.ToDouble(value));
			if (IsList(type))
			{
				var array = new JsonArray();
				foreach (object item in (IEnumerable)value) array.Add(Write(item, ElementType(type)));
				return array;
			}
			var obj = new JsonObject();
			foreach (FieldInfo f in Fields(type)) obj[f.Name] = Write(f.GetValue(value), f.FieldType);
			return obj;
		}

		/// <summary>Reads a value of the given type; resolve turns a node into an engine object (a view's reference or asset).</summary>
		public static object Read(JsonNode node, Type type, Func<JsonNode, Type, object> resolve)
		{
			if (typeof(Object).IsAssignableFrom(type)) return node == null || resolve == null ? null : resolve(node, type);
			if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsEnum)
			{
				JsonValue v = node.AsValue();
				return v.TryGetValue(out string s) ? Enum.Parse(type, s) : Enum.ToObject(type, v.GetValue<int>());
			}
			if (type == typeof(string)) return node.GetValue<string>();
			if (type == typeof(bool)) return node.GetValue<bool>();
			if (type == typeof(long)) return node.GetValue<long>();
			if (type.IsPrimitive) return System.Convert.ChangeType(node.GetValue<double>(), type);
			if (IsList(type))
			{
				Type element = ElementType(type);
				var items = node.AsArray().Select(n => Read(n, element, resolve)).ToList();
				if (type.IsArray)
				{
					Array array = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
					return array;
				}
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in items) list.Add(item);
				return list;
			}
			if (node is JsonArray numbers && (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color)))
			{
				float[] n = numbers.Select(x => x.GetValue<float>()).ToArray();
				if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
				return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
			}
			object target = New(type);
			Fill(target, node.AsObject(), resolve);
			return target;
		}

		/// <summary>A new instance as the engine makes one: through its parameterless constructor where it has one.</summary>
		public static object New(Type type)
		{
			return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		/// <summary>Sets the fields named in the JSON object; fields it does not name keep their values.</summary>
		public static void Fill(object target, JsonObject node, Func<JsonNode, Type, object> resolve)
		{
			List<FieldInfo> fields = Fields(target.GetType()).ToList();
			foreach (KeyValuePair<string, JsonNode> pair in node)
			{
				FieldInfo f = fields.FirstOrDefault(x => x.Name == pair.Key);
				if (f != null) f.SetValue(target, Read(pair.Value, f.FieldType, resolve));
			}
		}
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj) { return Serializer.Write(obj, obj.GetType()).ToJsonString(); }
		public static T FromJson<T>(string json) { return (T)Serializer.Read(JsonNode.Parse(json), typeof(T), null); }
	}
}
