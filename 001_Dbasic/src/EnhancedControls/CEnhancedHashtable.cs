/*
 * Insertion-ordered string dictionary: table maps each key to a PInt holding its position in list,
 * and list stores the DictionaryEntry pairs in order, so lookup is by key and enumeration is by
 * index.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	public class CEnhancedHashtable : IEnhancedControl {
		string name;
		private Hashtable table;
		private ArrayList list;
		
		public CEnhancedHashtable(string name) {
			table = new Hashtable();
			list = new ArrayList();
			this.name = name;
		}
		
		public void Add(string key, string value) {
			// A duplicate key makes Hashtable.Add throw before list changes, so the two
			// collections stay in step.
			table.Add(key, new PInt(list.Count));
			list.Add(new DictionaryEntry(key, value));
		}
		public void AddOrUpdate(string key, string value) {
			PInt p = (PInt)table[key];
			if (p != null) {
				list[p.intValue] = new DictionaryEntry(key, value);
			} else {
				Add(key, value);
			}
		}
		public bool Remove(string key) {
			object o = table[key];
			if (o != null) {
				table.Remove(key);
				int index = ((PInt)o).intValue;
				list.RemoveAt(index);
				PInt p;
				// Later entries shift down by one: with a, b and c at 0, 1 and 2, removing b moves
				// c's PInt from 2 to 1. Only the boxed field changes, so enumerating table is not
				// disturbed.
				foreach (DictionaryEntry entry in table) {
					p = (PInt)entry.Value;
					if (p.intValue > index) p.intValue--;
				}
				return true;
			} else {
				return false;
			}
		}
		public void Clear() {
			table.Clear();
			list.Clear();
		}
		public string Item(string key) {
			object o = table[key];
			if (o == null) {
				return "";
			} else {
				return (string)((DictionaryEntry)list[((PInt)o).intValue]).Value;
			}
		}
		public string GetKey(int index) {
			return (string)((DictionaryEntry)list[index]).Key;
		}
		public string GetValue(int index) {
			return (string)((DictionaryEntry)list[index]).Value;
		}
		public int Count { get { return list.Count; } }
		public bool Contains(string key) {
			return table.Contains(key);
		}
		public string propName { get { return name; } }
		class PInt {
			public int intValue;
			public PInt(int value) {
				intValue = value;
			}
		}
	}
}
