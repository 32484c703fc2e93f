// Stand-in for the Unity engine host: Resources read from the game's shipped Resources folder (views as JSON .prefab files, text assets, ScriptableObject assets as .asset.json), blank placeholders for art and sound, and Instantiate's copy of an object tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>A blank placeholder for art: no renderer reads it.</summary>
	public class Sprite : Object { }
	public class Material : Object { }

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>The folder the game's Resources are read from: beside the program by default.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object found;
			if (loaded.TryGetValue(key, out found)) return found;
			string file = Path.Combine(Root, path);
			if ((type == typeof(Object) || type == typeof(GameObject)) && File.Exists(file + ".prefab"))
				found = Prefab.Read(JsonNode.Parse(File.ReadAllText(file + ".prefab")).AsObject());
			else if ((type == typeof(Object) || type == typeof(TextAsset)) && File.Exists(file + ".json"))
				found = new TextAsset { text = File.ReadAllText(file + ".json") };
			else if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file + ".asset.json"))
				found = Asset(type, File.ReadAllText(file + ".asset.json"));
			else if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material))
				found = (Object)Activator.CreateInstance(type);
			if (found != null) found.name = Path.GetFileName(path);
			loaded[key] = found;
			return found;
		}

		/// <summary>A ScriptableObject asset: its fields as JSON; a field holding another asset names its Resources path.</summary>
		static Object Asset(Type type, string json)
		{
			var asset = (Object)Serializer.New(type);
			Serializer.Fill(asset, JsonNode.Parse(json).AsObject(), (node, t) => Load((string)node, t));
			return asset;
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which unloads unreferenced assets and returns an
		/// AsyncOperation; every loaded asset stays in the cache.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>
	/// Reads a view: {"name", "active", "layer", "position", "rotation" (euler), "scale", "components": [{"type", "enabled", field: value...}], "children": [...]}.
	/// A field that holds an object names a path below the view's root ("" is the root) or, after "res:", a Resources path.
	/// </summary>
	internal static class Prefab
	{
		static readonly string[] namespaces = { "", "UnityEngine.", "UnityEngine.UI." };

		public static GameObject Read(JsonObject json)
		{
			var fills = new List<Action>();
			GameObject root = null;
			root = Build(json, null, fills, () => root);
			foreach (Action fill in fills) fill();
			return root;
		}

		static GameObject Build(JsonObject json, Transform parent, List<Action> fills, Func<GameObject> root)
		{
			var go = new GameObject((string)json["name"] ?? "GameObject", false);
			if (parent != null) go.transform.SetParent(parent, false);
			if (json["active"] != null) go.SetActive((bool)json["active"]);
			JsonNode layer = json["layer"];
			if (layer != null) go.layer = layer.GetValueKind() == System.Text.Json.JsonValueKind.String ? LayerMask.NameToLayer((string)layer) : (int)layer;
			if (json["position"] != null) go.transform.localPosition = (Vector3)Serializer.Read(json["position"], typeof(Vector3), null);
			if (json["rotation"] != null) go.transform.localEulerAngles = (Vector3)Serializer.Read(json["rotation"], typeof(Vector3), null);
			if (json["scale"] != null) go.transform.localScale = (Vector3)Serializer.Read(json["scale"], typeof(Vector3), null);
			foreach (JsonObject c in (json["components"] as JsonArray ?? new JsonArray()).Cast<JsonObject>())
			{
				string typeName = (string)c["type"];
				Type type = namespaces.Select(ns => FindType(ns + typeName)).FirstOrDefault(t => t != null);
				if (type == null) throw new InvalidOperationException("No component type " + typeName);
				Component component = type == typeof(RectTransform) || type == typeof(Transform) ? go.transform : go.AddComponent(type);
				if (component is Behaviour b && c["enabled"] != null) b.enabled = (bool)c["enabled"];
				var fields = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> pair in c) if (pair.Key != "type" && pair.Key != "enabled") fields[pair.Key] = pair.Value?.DeepClone();
				fills.Add(() => Serializer.Fill(component, fields, (node, t) => Resolve(root(), (string)node, t)));
			}
			foreach (JsonObject child in (json["children"] as JsonArray ?? new JsonArray()).Cast<JsonObject>()) Build(child, go.transform, fills, root);
			return go;
		}

		static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
		}

		static object Resolve(GameObject root, string path, Type type)
		{
			if (path.StartsWith("res:"))
			{
				string asset = path.Substring(4);
				if (!typeof(Component).IsAssignableFrom(type)) return Resources.Load(asset, type);
				GameObject view = Resources.Load<GameObject>(asset);
				return view == null ? null : view.GetComponent(type);
			}
			if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)) return Resources.Load(path, type);
			Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
			if (t == null) throw new InvalidOperationException("No object " + path + " in view " + root.name);
			return type == typeof(GameObject) ? (object)t.gameObject : t.gameObject.GetComponent(type);
		}
	}

	/// <summary>Copies an object tree as Instantiate does: serialized fields copied, references inside the tree pointed at the copies.</summary>
	internal static class Cloner
	{
		public static GameObject Copy(GameObject source)
		{
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(source, null, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				foreach (FieldInfo f in Serializer.Fields(p.Key.GetType())) f.SetValue(p.Value, CopyValue(f.GetValue(p.Key), f.FieldType, map));
			}
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(source.name, false) { layer = source.layer };
			go.SetActive(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			var rect = source.transform as RectTransform;
			if (rect != null) ((RectTransform)go.transform).sizeDelta = rect.sizeDelta;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObjectValue = go;
				go.components.Add(n);
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object o) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			// A delegate field keeps the same delegate in the copy, whereas Unity does not
			// serialize delegates and leaves that field to the new object's own initial value.
			if (value is string || type.IsPrimitive || type.IsEnum || value is Delegate) return value;
			if (value is Array array)
			{
				Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), array.GetType().GetElementType(), map), i);
				return result;
			}
			if (value is System.Collections.IList list && type.IsGenericType)
			{
				var result = (System.Collections.IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) result.Add(CopyValue(item, type.GetGenericArguments()[0], map));
				return result;
			}
			// Any other value is copied field by field whether or not its class is marked
			// Serializable, whereas Unity copies only classes marked so.
			object target = Serializer.New(value.GetType());
			foreach (FieldInfo f in Serializer.Fields(value.GetType())) f.SetValue(target, CopyValue(f.GetValue(value), f.FieldType, map));
			return target;
		}

		internal static void EnterScene(GameObject go)
		{
			go.inScene = true;
			Engine.Register(go);
			foreach (Transform child in go.transform.children) EnterScene(child.gameObject);
		}
	}
}
