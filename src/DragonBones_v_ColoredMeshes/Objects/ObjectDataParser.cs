using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Velterel.Service.Json;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects {
	public static class ObjectDataParser {
		//Skeleton file read as JSON objects (dictionaries, lists, numbers, strings)
		public static SkeletonData ParseSkeletonData (Dictionary<string, object> rawData) {
			if (rawData == null) {
				return null;
			}

			var serializable = (AnimationSerializable) ToSerializable(rawData, typeof(AnimationSerializable));
			return ObjectDataParserSerialized.ParseSkeletonData(serializable);
		}

		//Fills the serializable classes field by field, as a serialized file is read:
		//missing arrays are empty, missing objects keep their default values
		private static object ToSerializable (object value, Type type) {
			if (type == typeof(string)) {
				return value as string;
			}

			if (type.IsPrimitive) {
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}

			if (type.IsArray) {
				List<object> items = value as List<object> ?? new List<object>();
				Array array = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) {
					array.SetValue(ToSerializable(items[i], type.GetElementType()), i);
				}
				return array;
			}

			Dictionary<string, object> fields = value as Dictionary<string, object> ?? new Dictionary<string, object>();
			object result = Activator.CreateInstance(type);
			foreach (FieldInfo field in type.GetFields()) {
				object fieldValue;
				bool hasValue = fields.TryGetValue(field.Name, out fieldValue) && fieldValue != null;
				if (hasValue || !field.FieldType.IsPrimitive) {
					field.SetValue(result, ToSerializable(fieldValue, field.FieldType));
				}
			}
			return result;
		}
	}
}
