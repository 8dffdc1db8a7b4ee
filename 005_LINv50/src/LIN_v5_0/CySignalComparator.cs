using System;
using System.Linq;

namespace LIN_v5_0 {
	/// <summary>
	/// Class for comparing signalsby attribute and length
	/// </summary>
	public static class CySignalComparator {
		/// <summary>
		/// Shared static state: every comparer reads it, so concurrent sorts with different
		/// directions interfere.
		/// </summary>
		public static bool Descending = false;

		/// <summary>
		/// Comparing signals by index
		/// </summary>
		/// <param name="signal1">Compared signal</param>
		/// <param name="signal2">Compared signal</param>
		public static int ByIndex(CySignal signal1, CySignal signal2) {
			if(signal1 != null && signal2 != null) {
				// Null signals compare as equal to anything.
				return InvertOrder(signal1.Index.CompareTo(signal2.Index), Descending);
			}

			return 0;
		}

		/// <summary>
		/// Comparing signals by length
		/// </summary>
		/// <param name="signal1">Compared signal</param>
		/// <param name="signal2">Compared signal</param>
		public static int ByLength(CySignal signal1, CySignal signal2) {
			if(signal1 != null && signal2 != null) {
				return InvertOrder(signal1.LengthInBits.CompareTo(signal2.LengthInBits), Descending);
			}

			return 0;
		}

		/// <summary>
		/// Comparing signals by name 
		/// </summary>
		/// <param name="signal1">Compared signal</param>
		/// <param name="signal2">Compared signal</param>
		public static int ByName(CySignal signal1, CySignal signal2) {
			if(signal1 != null && signal2 != null) {
				return InvertOrder(signal1.Name.CompareTo(signal2.Name), Descending);
			}

			return 0;
		}

		/// <summary>
		/// Comparing signals by type
		/// </summary>
		/// <param name="signal1">Compared signal</param>
		/// <param name="signal2">Compared signal</param>
		public static int ByType(CySignal signal1, CySignal signal2) {
			if(signal1 != null && signal2 != null) {
				// Types are ordered by their enum names as text, not by numeric value.
				return InvertOrder(signal1.Type.ToString().CompareTo(signal2.Type.ToString()), Descending);
			}

			return 0;
		}

		/// <summary>
		/// Comparing signals by length and name
		/// </summary>
		/// <param name="signal1">Compared signal</param>
		/// <param name="signal2">Compared signal</param>
		public static int ByLengthName(CySignal signal1, CySignal signal2) {
			if(signal1 != null && signal2 != null) {
				int result = ByLength(signal1, signal2);
				if(result == 0) {
					// The secondary key is always ascending: Descending is cleared for the
					// tie-break and then restored. The same pattern is used in each combined
					// comparer below.
					bool tmpDescending = Descending;
					Descending = false;
					result = ByName(signal1, signal2);
					Descending = tmpDescending;
				}

				return result;
			}

			return 0;
		}

		/// <summary>
		/// Comparing signals by length and type
		/// </summary>
		/// <param name="signal1">Compared signal</param>
		/// <param name="signal2">Compared signal</param>
		public static int ByLengthType(CySignal signal1, CySignal signal2) {
			if(signal1 != null && signal2 != null) {
				int result = ByLength(signal1, signal2);
				if(result == 0) {
					bool tmpDescending = Descending;
					Descending = false;
					result = ByType(signal1, signal2);
					Descending = tmpDescending;
				}

				return result;
			}

			return 0;
		}

		/// <summary>
		/// Comparing signals by name and length 
		/// </summary>
		/// <param name="signal1">Compared signal</param>
		/// <param name="signal2">Compared signal</param>
		public static int ByNameLength(CySignal signal1, CySignal signal2) {
			if(signal1 != null && signal2 != null) {
				int result = ByName(signal1, signal2);
				if(result == 0) {
					bool tmpDescending = Descending;
					Descending = false;
					result = ByLength(signal1, signal2);
					Descending = tmpDescending;
				}

				return result;
			}

			return 0;
		}

		/// <summary>
		/// Comparing signals by name and type
		/// </summary>
		/// <param name="signal1">Compared signal</param>
		/// <param name="signal2">Compared signal</param>
		public static int ByNameType(CySignal signal1, CySignal signal2) {
			if(signal1 != null && signal2 != null) {
				int result = ByName(signal1, signal2);
				if(result == 0) {
					bool tmpDescending = Descending;
					Descending = false;
					result = ByType(signal1, signal2);
					Descending = tmpDescending;
				}

				return result;
			}

			return 0;
		}

		/// <summary>
		/// Comparing signals by type and name
		/// </summary>
		/// <param name="signal1">Compared signal</param>
		/// <param name="signal2">Compared signal</param>
		public static int ByTypeName(CySignal signal1, CySignal signal2) {
			if(signal1 != null && signal2 != null) {
				int result = ByType(signal1, signal2);
				if(result == 0) {
					bool tmpDescending = Descending;
					Descending = false;
					result = ByName(signal1, signal2);
					Descending = tmpDescending;
				}

				return result;
			}

			return 0;
		}

		/// <summary>
		/// Comparing signals by type and length 
		/// </summary>
		/// <param name="signal1">Compared signal</param>
		/// <param name="signal2">Compared signal</param>
		public static int ByTypeLength(CySignal signal1, CySignal signal2) {
			if(signal1 != null && signal2 != null) {
				int result = ByType(signal1, signal2);
				if(result == 0) {
					bool tmpDescending = Descending;
					Descending = false;
					result = ByLength(signal1, signal2);
					Descending = tmpDescending;
				}

				return result;
			}

			return 0;
		}

		/// <summary>
		/// Only exactly -1 and 1 are swapped; any other CompareTo result is returned unchanged even
		/// when inverting.
		/// </summary>
		private static int InvertOrder(int order, bool invert) {
			if(!invert) {
				return order;
			}
			else {
				// if order == -1 (increasing) then return 1 (decreasing), or if order == 1 (decreasing) return -1 (increasing)
				if(order == -1) {
					return 1;
				}
				else if(order == 1) {
					return -1;
				}
			}

			return order;
		}
	}
}
