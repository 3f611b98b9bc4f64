/*
 * Provides an ArrayList that raises Changed after some edits have been made to the underlying
 * list. Each event passes the index that changed, or -1 when many items may have changed at once.
 */
namespace Dbasic.Other {
	using System;
	using System.Collections;
	using System.Runtime.CompilerServices;

	public delegate void ChangedEventHandler(object sender, int changedIndex);

	public class ArrayListWithEvents:ArrayList {
		private ChangedEventHandler _Changed;
		public event ChangedEventHandler Changed {
			// The accessors are synchronized, so concurrent subscribers do not lose each other's
			// handlers when the delegate is combined.
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add {
				_Changed=(ChangedEventHandler)Delegate.Combine(_Changed,value);
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove {
				_Changed=(ChangedEventHandler)Delegate.Remove(_Changed,value);
			}
		}

		protected virtual void OnChanged(int e) {
			if(_Changed!=null) _Changed(this,e);
		}
		public override int Add(object value) {
			int output=base.Add(value);
			// After Add, Count-1 is the index of the new item. For example, adding to an empty
			// list reports 0.
			OnChanged(Count-1);
			return output;
		}

		public override void AddRange(ICollection c) {
			base.AddRange(c);
			// A range or a Clear can touch every position, so -1 is reported instead of a single
			// index.
			OnChanged(-1);
		}
		public override void RemoveAt(int index){ 
			base.RemoveAt(index);
			OnChanged(index);
		}
		public override void Clear() {
			base.Clear();
			OnChanged(-1);
		}
		/// <summary>
		/// Only the setter is overridden, so reads go to the base indexer.
		/// </summary>
		public override object this[int index]  { 
			set {
				base[index] = value;
				OnChanged(index);
			}
		}
	}
}
