using System;
using System.Reflection;


namespace Zalretec{
	//深度克隆
	public class CloneIssue {
		/// <summary>
		/// 深度克隆Class
		/// </summary>
		/// <returns>The clone.</returns>
		/// <param name="obj">Object.</param>
		public static T DeepClone<T>(T obj)
		{
			if (obj == null)
				throw new ArgumentNullException("Object is null");
			return (T)CloneProcedure(obj);
		}

		private static object CloneProcedure(object obj)
		{
			if (obj == null) 
				return null;
			
			Type type = obj.GetType();			
			
			if (type.IsPrimitive || type.IsEnum || type == typeof(string))
				return obj;
			
			if (type.IsArray)
			{
				Type typeElement = type.GetElementType();
				var array = obj as Array;
				Array copied = Array.CreateInstance(typeElement, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copied.SetValue(CloneProcedure(array.GetValue(i)), i);
				}
				return copied;
			}
			
			if (type.IsClass || type.IsValueType)
			{
				object target = Activator.CreateInstance(obj.GetType());
				FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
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
