// Stand-in for Unity: UnityScript's growing Array, as the scripts use it.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang {
	public class Array {
		List<object> items = new List<object>();

		public void Add(object value) {
			items.Add(value);
		}

		public System.Array ToBuiltin(Type type) {
			var builtin = System.Array.CreateInstance(type, items.Count);
			for(var i = 0; i < items.Count; i++) builtin.SetValue(items[i], i);
			return builtin;
		}
	}
}
