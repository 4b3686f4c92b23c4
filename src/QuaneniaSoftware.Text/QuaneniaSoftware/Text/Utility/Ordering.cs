using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Utility {

	/// <summary>Specifies where an item goes relative to the item an <see cref="Ordering"/> names.</summary>
	public enum OrderPlacement {
		/// <summary>Before the named item.</summary>
		Before,
		/// <summary>After the named item.</summary>
		After
	}

	/// <summary>Places an item before or after the item with a key.</summary>
	public class Ordering {

		/// <summary>Initializes a new instance of the <c>Ordering</c> class.</summary>
		public Ordering(string key, OrderPlacement placement) {
			this.Key = key;
			this.Placement = placement;
		}

		/// <summary>Gets the key of the other item.</summary>
		public string Key { get; private set; }

		/// <summary>Gets the placement relative to the other item.</summary>
		public OrderPlacement Placement { get; private set; }
	}

	/// <summary>A keyed item that states its order relative to other items.</summary>
	public interface IOrderable : IKeyedObject {

		/// <summary>Gets the orderings, or <c>null</c>.</summary>
		IEnumerable<Ordering> Orderings { get; }
	}

	/// <summary>Sorts <see cref="IOrderable"/> items.</summary>
	public static class OrderableHelper {

		/// <summary>
		/// Returns the items sorted so that each ordering holds where it can; otherwise the given order is kept.
		/// Orderings that name no item, or that form a cycle, are ignored.
		/// </summary>
		public static T[] Sort<T>(IEnumerable<T> items) where T : IOrderable {
			if (items == null)
				throw new ArgumentNullException("items");
			List<T> list = new List<T>(items);
			// after[i] holds the items that must come after item i
			List<int>[] after = new List<int>[list.Count];
			int[] incoming = new int[list.Count];
			for (int index = 0; index < list.Count; index++)
				after[index] = new List<int>();
			for (int index = 0; index < list.Count; index++) {
				IEnumerable<Ordering> orderings = list[index].Orderings;
				if (orderings == null)
					continue;
				foreach (Ordering ordering in orderings) {
					if (ordering == null)
						continue;
					for (int other = 0; other < list.Count; other++) {
						if ((other == index) || (list[other].Key != ordering.Key))
							continue;
						int first = (ordering.Placement == OrderPlacement.Before ? index : other);
						int second = (ordering.Placement == OrderPlacement.Before ? other : index);
						after[first].Add(second);
						incoming[second]++;
					}
				}
			}

			// Take the first ready item in the given order each time; break a cycle by taking the first item left
			List<T> result = new List<T>(list.Count);
			bool[] done = new bool[list.Count];
			while (result.Count < list.Count) {
				int next = -1;
				for (int index = 0; (index < list.Count) && (next == -1); index++) {
					if (!done[index] && (incoming[index] == 0))
						next = index;
				}
				for (int index = 0; (index < list.Count) && (next == -1); index++) {
					if (!done[index])
						next = index;
				}
				done[next] = true;
				result.Add(list[next]);
				foreach (int other in after[next])
					incoming[other]--;
			}
			return result.ToArray();
		}
	}
}
