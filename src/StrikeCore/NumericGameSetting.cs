using System;
using System.Collections.Generic;
using System.Globalization;

namespace StrikeCore
{
	/// <summary>
	/// A number kept within MinValue..MaxValue and stepped by Increment/Decrement; percent
	/// settings read it as a fraction of 100.
	/// </summary>
	public class NumericGameSetting<T> : GameSetting<T> where T : struct, IComparable<T>, IConvertible
	{
		private T minValue;

		private readonly T step;

		public NumericGameSetting(SectionKey section, string keyName, T defaultValue, T minValue, T maxValue, T step) : base(section, keyName, defaultValue)
		{
			this.minValue = minValue;
			MaxValue = maxValue;
			this.step = step;
		}

		/// <summary>
		/// Set values are kept within the bounds.
		/// </summary>
		public override T CurrentValue
		{
			get
			{
				return currentValue;
			}
			set
			{
				currentValue = Clamp(value);
			}
		}

		/// <summary>
		/// Lowering the maximum leaves the value as it is until it is next set or stepped.
		/// </summary>
		public T MaxValue { get; set; }

		public void Increment()
		{
			CurrentValue = Offset(Convert.ToDouble(step, CultureInfo.InvariantCulture));
		}

		public void Decrement()
		{
			CurrentValue = Offset(-Convert.ToDouble(step, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The value as a fraction of 100: 100 gives 1.
		/// </summary>
		public float GetFloatPercent => Convert.ToSingle(currentValue, CultureInfo.InvariantCulture) / 100f;

		public string GetPercentString => Convert.ToString(currentValue, CultureInfo.InvariantCulture) + "%";

		protected override bool TryParse(string text, out T value)
		{
			double number;
			if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) || double.IsNaN(number) || double.IsInfinity(number))
			{
				value = default(T);
				return false;
			}
			value = FromDouble(Math.Clamp(number, Convert.ToDouble(minValue, CultureInfo.InvariantCulture), Convert.ToDouble(MaxValue, CultureInfo.InvariantCulture)));
			return true;
		}

		protected override string Format(T value)
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private T Offset(double delta)
		{
			return FromDouble(Convert.ToDouble(currentValue, CultureInfo.InvariantCulture) + delta);
		}

		private T Clamp(T value)
		{
			// Past-the-end values stop at the bound rather than wrapping; the maximum wins when the
			// bounds cross (a maximum lowered below the minimum).
			if (value.CompareTo(minValue) < 0)
			{
				value = minValue;
			}
			if (value.CompareTo(MaxValue) > 0)
			{
				value = MaxValue;
			}
			return value;
		}

		private static T FromDouble(double value)
		{
			if (typeof(T) == typeof(int))
			{
				value = Math.Round(value);
			}
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
