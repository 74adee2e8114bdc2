using System;

namespace Quabevo.Core.Container {
	public class IocApp {
		/// <summary>
		/// Left null until the host assigns it at startup, and every lookup below calls it.
		/// </summary>
		public static Func<string, Type, Object, Object> GetInstance;

		public static T GetRoot<T>(Object key = null) {
			// Passes a null name so the host resolves from the root.
			return (T) GetInstance(null, typeof (T), key);
		}

		/// <param name="componentFullName">باید توجه داشته باشید که بایـستی متد به نحوی پیاده سازی شود که اگر این پارامتر مقدار نداشت به نام خود شی و اگر مقدار داشت به نام شی غیر جاری، شی مورد نظر بازگشت گردد</param>
		public static T Get<T>(string componentFullName, Object key) {
			// A null component name falls back to the requested type's own assembly name, so both
			// overloads look up the same way.
			if (componentFullName == null)
				return Get<T>(key);
			return (T) GetInstance(componentFullName, typeof (T), key);
		}

		public static T Get<T>(Object key = null) {
			return (T) Get(typeof (T), key);
		}

		public static Object Get(Type type, Object key = null) {
			return GetInstance(type.Assembly.FullName, type, key);
		}
	}
}
