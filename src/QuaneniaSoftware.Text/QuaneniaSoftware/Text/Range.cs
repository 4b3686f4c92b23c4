using System;
using System.Globalization;

namespace QuaneniaSoftware.Text {

	/// <summary>Represents a range of integer values, such as character indices; <c>Max</c> may be below <c>Min</c>.</summary>
	public struct Range : IEquatable<Range> {

		private int min;
		private int max;

		/// <summary>Initializes a new instance of the <c>Range</c> structure.</summary>
		public Range(int min, int max) {
			this.min = min;
			this.max = max;
		}

		/// <summary>Gets the minimum value.</summary>
		public int Min {
			get { return min; }
		}

		/// <summary>Gets the maximum value.</summary>
		public int Max {
			get { return max; }
		}

		/// <summary>Gets <c>Max</c> minus <c>Min</c>.</summary>
		public int Length {
			get { return max - min; }
		}

		/// <summary>Gets whether <paramref name="value"/> lies between <c>Min</c> (included) and <c>Max</c> (excluded).</summary>
		public bool Contains(int value) {
			return (value >= Math.Min(min, max)) && (value < Math.Max(min, max));
		}

		/// <summary>Swaps the values if <c>Max</c> is below <c>Min</c>.</summary>
		public void Normalize() {
			if (max < min) {
				int value = min;
				min = max;
				max = value;
			}
		}

		/// <inheritdoc/>
		public bool Equals(Range other) {
			return (min == other.min) && (max == other.max);
		}

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			return (obj is Range) && this.Equals((Range)obj);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			return (min << 16) ^ max;
		}

		/// <inheritdoc/>
		public override string ToString() {
			return String.Format(CultureInfo.InvariantCulture, "{0}-{1}", min, max);
		}

		public static bool operator ==(Range left, Range right) { return left.Equals(right); }
		public static bool operator !=(Range left, Range right) { return !left.Equals(right); }
	}
}
