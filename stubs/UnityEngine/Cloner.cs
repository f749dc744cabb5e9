// Stand-in for the Unity engine's Instantiate: copies a GameObject hierarchy with its components and their
// serialized fields (public or [SerializeField]); references to objects inside the copied hierarchy point
// at the copies, references to anything else are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				if (original is ICloneState state)
					state.CopyStateTo(copy);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, map);
			root.name = source.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from)
					CopyFields(from, pair.Value, map);
			Transform t = root.transform;
			if (parent != null)
			{
				t._parent = parent;
				parent._children.Add(t);
			}
			else
				Host.Roots.Add(root);
			if (position.HasValue)
				t.position = position.Value;
			if (rotation.HasValue)
				t.rotation = rotation.Value;
			if (root.activeInHierarchy)
				Host.Activate(root);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			Transform transform = (Transform)Activator.CreateInstance(source.transform.GetType(), true);
			GameObject copy = new GameObject(source.name, transform)
			{
				tag = source.tag,
				layer = source.layer,
				_activeSelf = source._activeSelf
			};
			map[source] = copy;
			map[source.transform] = transform;
			transform.localPosition = source.transform.localPosition;
			transform.localRotation = source.transform.localRotation;
			transform.localScale = source.transform.localScale;
			foreach (Component c in source._components.Skip(1))
			{
				Component component = (Component)Activator.CreateInstance(c.GetType(), true);
				component._gameObject = copy;
				copy._components.Add(component);
				map[c] = component;
			}
			foreach (Transform child in source.transform._children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform._parent = transform;
				transform._children.Add(childCopy.transform);
			}
			return copy;
		}

		/// <summary>
		/// The fields the engine serializes: public or [SerializeField], not static, readonly or [NonSerialized].
		/// </summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (_fields.TryGetValue(type, out FieldInfo[] fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsInitOnly && !f.IsNotSerialized &&
						(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.Name.Contains("k__BackingField")));
			return _fields[type] = list.ToArray();
		}

		private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in SerializedFields(from.GetType()))
				field.SetValue(to, CopyValue(field.GetValue(from), map));
			if (from is ICloneState state)
				state.CopyStateTo(to);
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				// A null field of a plain Serializable class stays null in the copy in this stub,
				// unlike Unity, whose serializer cannot store null for such classes and so gives
				// the copy a new instance.
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object copy) ? copy : o;
				case string _:
					return value;
				case Array array:
					Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++)
						newArray.SetValue(CopyValue(array.GetValue(i), map), i);
					return newArray;
				case IList list when value.GetType().IsGenericType:
					IList newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
						newList.Add(CopyValue(item, map));
					return newList;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine" && type.IsValueType)
				return value;
			if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
				return CopyPlain(value, map);
			// In this stub, a field whose class is not marked Serializable, or that holds a
			// delegate, is set to null in the copy, unlike Unity, which does not serialize such a
			// field and leaves the copy with the value its initializer gives.
			return type.IsValueType ? value : null;
		}

		private static object CopyPlain(object value, Dictionary<Object, Object> map)
		{
			Type type = value.GetType();
			object copy = type.IsValueType || type.GetConstructor(Type.EmptyTypes) == null
				? RuntimeHelpers.GetUninitializedObject(type)
				: Activator.CreateInstance(type);
			CopyFields(value, copy, map);
			return copy;
		}
	}

	/// <summary>
	/// An engine part whose state beyond its serialized fields is copied by Instantiate.
	/// </summary>
	internal interface ICloneState
	{
		void CopyStateTo(object copy);
	}
}
