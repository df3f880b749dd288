/*
 * Deep-copies an object graph by reflection. DeepClone sets up a per-thread identity generator and
 * a map from object id to its copy. CloneProcedure then walks arrays element by element and other
 * objects field by field, including the private fields of base types. The map makes shared
 * references and cycles resolve to a single copy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;


namespace Zalretec{
	//深度克隆
	public class CloneTool {
		[ThreadStatic] private static ObjectIDGenerator idGen;
		[ThreadStatic] private static Dictionary<long, object> cloned;

		/// <summary>
		/// 深度克隆Class
		/// </summary>
		/// <returns>The clone.</returns>
		/// <param name="obj">Object.</param>
		public static T DeepClone<T>(T obj)
		{
			if (obj == null)
				throw new ArgumentNullException("Object is null");
			// The previous state is saved and restored in finally, so a nested DeepClone on the
			// same thread gets its own maps and leaves the outer call's maps intact.
			ObjectIDGenerator prevIdGen = idGen;
			Dictionary<long, object> prevCloned = cloned;
			idGen = new ObjectIDGenerator();
			cloned = new Dictionary<long, object>();
			try
			{
				return (T)CloneProcedure(obj);
			}
			finally
			{
				idGen = prevIdGen;
				cloned = prevCloned;
			}
		}

		private static FieldInfo[] GetAllFields(Type type)
		{
			var list = new List<FieldInfo>();
			for (Type t = type; t != null; t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return list.ToArray();
		}

		private static object CloneProcedure(object obj)
		{
			if (obj == null) 
				return null;
			
			Type type = obj.GetType();			
			
			if (type.IsPrimitive || type.IsEnum || type == typeof(string))
				return obj;

			bool firstTime;
			long id = idGen.GetId(obj, out firstTime);
			// A reference seen before returns its existing copy, which keeps shared references
			// shared and ends cycles.
			if (!firstTime)
				return cloned[id];
			
			if (type.IsArray)
			{
				Type typeElement = type.GetElementType();
				var array = obj as Array;
				Array copied = Array.CreateInstance(typeElement, array.Length);
				// The copy is registered before its elements are cloned, so a cycle back to this
				// array finds it.
				cloned[id] = copied;
				for (int i = 0; i < array.Length; i++)
				{
					copied.SetValue(CloneProcedure(array.GetValue(i)), i);
				}
				return copied;
			}
			
			if (type.IsClass || type.IsValueType)
			{
				// No constructor runs, and fields that are null in the source stay at their
				// default in the copy.
				object target = FormatterServices.GetUninitializedObject(obj.GetType());
				cloned[id] = target;
				FieldInfo[] fields = GetAllFields(type);
				foreach (FieldInfo field in fields)
				{					
					object fieldValue = field.GetValue(obj);
					if (fieldValue == null) continue;		
					field.SetValue(target, CloneProcedure(fieldValue));
				}
				return target;
			}
			throw new ArgumentException("The object is unknown type");
		}
	}
}
