/*
 * Turns double values into text, either as calendar dates and times or as numbers, and splits
 * comma-separated key=value strings. ValueFormatter.Format looks at the first character of the
 * format: a leading GeneralMarker selects general mode, a letter outside NumericStyles sends the
 * value to FormatDate, and anything else goes to FormatNumber. Separators, names and designators
 * that were never set fall back to the parent formatter and then to built-in defaults.
 * AttributeReader is a forward-only cursor, so MoveNext must succeed before GetKey or GetValue
 * give an entry.
 */
using System;

namespace Charting
{
	internal class ValueFormatter
	{
		/// <summary>
		/// Format compares format[0] with 1, which is this character; the marker is stripped, and
		/// FormatNumber then drops grouping and uses '.' as the decimal separator.
		/// </summary>
		internal const char GeneralMarker = '\u0001';
		const char NoChar = (char)0;
		const char DefaultDecimalSeparator = '.';
		const char DefaultNegativeSign = '-';
		/// <summary>
		/// A leading letter from this set picks a FormatNumber style, and it also keeps Format from
		/// treating that letter as the start of a date pattern.
		/// </summary>
		const string NumericStyles = "eEgGpP";
		char thousandsSeparator;
		char decimalSeparator;
		char negativeSign;
		string[] amPmDesignators;
		string[] dayNames;
		string[] monthNames;
		ValueFormatter parent;
		int defaultPrecision;
		/// <summary>
		/// (char)0xff marks a character setting as unset and null marks a name table as unset; the
		/// Get methods then ask the parent.
		/// </summary>
		internal ValueFormatter()
		{
			this.thousandsSeparator = (char)0xff;
			this.decimalSeparator = (char)0xff;
			this.negativeSign = (char)0xff;
			this.amPmDesignators = null;
			this.dayNames = null;
			this.monthNames = null;
			this.defaultPrecision = -1;
			this.parent = null;
		}
		static readonly string[] DefaultAmPmDesignators = { StringTable.GetMessage(29011), StringTable.GetMessage(29016) };
		static readonly string[] DefaultDayNames = { StringTable.GetMessage(29021), StringTable.GetMessage(29028), StringTable.GetMessage(29035), StringTable.GetMessage(29042), StringTable.GetMessage(29049), StringTable.GetMessage(29056), StringTable.GetMessage(29063) };
		static readonly string[] DefaultMonthNames = { StringTable.GetMessage(29070), StringTable.GetMessage(29077), StringTable.GetMessage(29084), StringTable.GetMessage(29091), StringTable.GetMessage(29098), StringTable.GetMessage(29105), StringTable.GetMessage(29112), StringTable.GetMessage(29119), StringTable.GetMessage(29126), StringTable.GetMessage(29133), StringTable.GetMessage(29140), StringTable.GetMessage(29147) };
		/// <summary>
		/// Always returns exactly count entries, with null entries and missing tail entries as ""
		/// and extra names ignored; for example {"Jan", null} with count 12 gives "Jan" followed by
		/// eleven empty strings.
		/// </summary>
		string[] NormalizeNames(string[] names, int count)
		{
			var result = new string[count];
			for (var index = 0; index < result.Length; index++) {
				result[index] = "";
			}

			if (names != null) {
				for (var index2 = 0; index2 < Math.Min(result.Length, names.Length); index2++) {
					result[index2] = names[index2] == null ? "" : names[index2];
				}
			}

			return result;
		}

		/// <summary>
		/// Looks for an 'a' outside quotes and backslash escapes, mirroring FormatDate's
		/// tokenizing, so that hours switch to a 12-hour clock.
		/// </summary>
		bool UsesAmPm(string format)
		{
			var quote = (char)0;
			for (var pos = 0; pos < format.Length;) {
				var ch = format[pos++];
				if (ch == '\\') {
					pos++;
					continue;
				}

				if (quote != 0) {
					if (ch == quote) {
						quote = (char)0;
					}
				} else if (ch == '\'' || ch == '"') {
					quote = ch;
				} else if (ch == 'a') {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Returns the first index at or after start whose character is not ch, capped by both
		/// limit and the format length; callers pass pos+2 or pos+3 to bound how many repeats they
		/// take.
		/// </summary>
		int SkipRepeated(string format, char ch, int start, int limit)
		{
			if (limit > format.Length) {
				limit = format.Length;
			}

			for (; start < limit && format[start] == ch; start++) {
			}
			return start;
		}
		/// <summary>
		/// A doubled letter passes width 2 to ToDigits and consumes the second letter; a single
		/// letter writes the plain digits.
		/// </summary>
		int AppendField(System.Text.StringBuilder builder, int value, string format, int pos, char ch)
		{
			if (pos < format.Length && format[pos] == ch) {
				builder.Append(MathUtil.ToDigits(value, 2));
				return pos + 1;
			}
			builder.Append(MathUtil.ToDigits(value));
			return pos;
		}
		string FormatDate(string format, double value)
		{

			// A null or empty format, or a value equal to 1.7E308, yields null instead of text.
			if (MathUtil.IsNullOrEmpty(format) || value == 1.7E308) {
				return null;
			}

			var builder = new System.Text.StringBuilder();
			var integral = (long)value;
			var date = new CivilDateTime(integral);
			// The fractional part of the value, rounded to ten-thousandths and clamped to 0..9999,
			// is used only by the 'f' field.
			var fraction = MathUtil.Clamp(0, (int) Math.Round((value - integral) * 10000), 9999);
			// Maps 0 to 12, 13 to 1 and 12 to 12; the 'a' designator still uses the 24-hour Hour.
			var hour = UsesAmPm(format) ? (date.Hour() + 11) % 12 + 1 : date.Hour();
			var pos = 0;
			char quote = '\0';
			while (pos < format.Length) {
				var ch = format[pos++];
				// A backslash emits the next character literally, and a trailing backslash emits
				// nothing.
				if (ch == '\\') {
					if (pos < format.Length) {
						builder.Append(format[pos++]);
					}
				} else if (quote != 0) {
					if (ch != quote) {
						builder.Append(ch);
					} else {
						quote = '\0';
					}
				} else if (ch == '\'' || ch == '"') {
					quote = ch;
				} else {
					switch(ch) {
						case 'a':
						builder.Append(GetAmPmDesignators()[date.Hour() < 12 ? 0 : 1]);
						break;
						case 'd':
						pos = AppendField(builder, date.Day(), format, pos, 'd');
						break;
						case 'f':
						// One to three 'f' letters give that many digits, with truncation; for
						// example fraction 1234 and "ff" give 1234*100/10000 = 12.
						var fractionDigits = SkipRepeated(format, 'f', pos, pos + 2) - pos;
						var scaledFraction = fraction * (long) Math.Round(Math.Pow(10d, fractionDigits + 1)) / 10000L;
						builder.Append(MathUtil.ToDigits(scaledFraction, fractionDigits + 1));
						pos += fractionDigits;
						break;
						case 'g':
						case 'e':
						builder.Append(ch);
						break;
						case 'h':
						pos = AppendField(builder, hour, format, pos, 'h');
						break;
						case 'M':
						// 'M' writes the upper-cased month name cut to 1 to 3 characters, so "MMM"
						// gives its first three letters.
						var nameLength = SkipRepeated(format, 'M', pos, pos + 2) - pos;
						var monthName = GetMonthNames()[date.Month() - 1].ToUpper();
						builder.Append(monthName.Substring(0, Math.Min(monthName.Length, nameLength + 1)));
						pos += nameLength;
						break;
						case 'm':
						// "m" writes the month number, "mm" writes it at width 2, and "mmm" writes
						// the full month name unchanged.
						var monthWidth = SkipRepeated(format, 'm', pos, pos + 2) - pos;
						if (monthWidth == 0) {
							builder.Append(MathUtil.ToDigits(date.Month()));
						} else if (monthWidth == 1) {
							builder.Append(MathUtil.ToDigits(date.Month(), 2));
						} else if (monthWidth == 2) {
							builder.Append(GetMonthNames()[date.Month() - 1]);
						}
						pos += monthWidth;
						break;
						case 'n':
						pos = AppendField(builder, date.Minute(), format, pos, 'n');
						break;
						case 's':
						pos = AppendField(builder, date.Second(), format, pos, 's');
						break;
						case 'y':
						// "y" writes the whole year, and n letters for n from 2 to 4 write the
						// year modulo 10^n at width n; for example 2024 with "yy" gives 24.
						var yearWidth = SkipRepeated(format, 'y', pos, pos + 3) - pos;
						if (yearWidth == 0) {
							builder.Append(MathUtil.ToDigits(date.Year()));
						} else {
							builder.Append(MathUtil.ToDigits(date.Year() % (int)MathUtil.Round(Math.Pow(10d, yearWidth + 1)), yearWidth + 1));
						}
						pos += yearWidth;
						break;
						case 'w':
						builder.Append(GetDayNames()[date.DayOfWeek()]);
						break;
						// 'x' and every letter without a case are copied to the output as they
						// are.
						case 'x':
						default:
						builder.Append(ch);
						break;
					}
				}
			}
			return builder.ToString();
		}
		/// <summary>
		/// The spec is an optional style letter, then '@' for defaultPrecision or a decimal
		/// precision, then up to four option characters in order: group separator, decimal
		/// separator, negative sign and prefix. '?' keeps the current setting and '~' turns it off.
		/// </summary>
		string FormatNumber(string format, double value, bool general)
		{
			if (value == 1.7E308) {
				return null;
			}
			var pos = 0;
			var precision = -1;
			var trimZeros = false;
			var exponent = 0;
			var style = '\0';
			var groupSeparator = general ? '\0' : GetThousandsSeparator();
			var separator = general ? DefaultDecimalSeparator : GetDecimalSeparator();
			var sign = GetNegativeSign();
			var prefix = '\0';
			var option = '\0';
			if (!MathUtil.IsNullOrEmpty(format)) {
				var current = format[pos];
				if (NumericStyles.IndexOf(current) != -1) {
					style = current;
					pos++;
					if (pos < format.Length) {
						current = format[pos];
					}
				}
				if (pos < format.Length) {
					if (current == '@') {
						precision = defaultPrecision;
						pos++;
					} else if (current >= '0' && current <= '9') {
						precision = 0;
						while (current >= '0' && current <= '9') {
							precision = precision * 10 + current - '0';
							pos++;
							if (pos >= format.Length) {
								break;
							}
							current = format[pos];
						}
					}
					if (pos < format.Length) {
						if ((option = format[pos++]) != '?') {
							groupSeparator = option;
						}
						if (pos < format.Length) {
							if ((option = format[pos++]) != '?') {
								separator = option;
							}
							if (pos < format.Length) {
								if ((option = format[pos++]) != '?') {
									sign = option;
								}
								if (pos < format.Length) {
									if ((option = format[pos++]) != '?') {
										prefix = option;
									}
								}
							}
						}
					}
				}
			}

			// '~' becomes 0, and 0 means no grouping, no sign, no prefix, or the '.' fallback for
			// the decimal separator.
			if ('~' == groupSeparator) {
				groupSeparator = '\0';
			}
			if ('~' == separator) {
				separator = '\0';
			}
			if ('~' == sign) {
				sign = '\0';
			}
			if ('~' == prefix) {
				prefix = '\0';
			}
			var negative = value < 0;
			if (negative) {
				value = -value;
			}

			// In general mode with no style or precision, non-integers and values above 1e25
			// switch to 'E' with 18 digits.
			if (general && style == 0 && precision < 0) {
				if (value != Math.Floor(value) || value > 1e25) {
					style = 'E';
					precision = 18;
				}
			}

			if (style != 0) {
				// The base-10 exponent is floor(log10(value)), and zero gets 0; for example 1234
				// gives 3.
				exponent = value > 0 ? (int) Math.Floor(Math.Log(value) / Math.Log(10d)) : 0;
				// 'g'/'G' default to 4 significant digits and switch to exponent form when the
				// exponent is at least that or below -3; otherwise 12.5 with precision 4 gets
				// 4-1-1 = 2 decimals.
				if (style == 'g' || style == 'G') {
					trimZeros = true;
					var significant = precision < 0 ? 4 : precision;
					if (exponent >= significant || exponent < -3) {
						style = style == 'g' ? 'e' : 'E';
						precision--;
					} else if (exponent >= 0) {
						precision = significant - 1 - exponent;
					} else {
						precision = Math.Max(4, precision);
					}
				}

				if (style == 'e' || style == 'E') {
					// Scales the mantissa into [1, 10), with 3 decimals unless a precision was
					// given.
					value /= Math.Pow(10d, exponent);
					if (precision < 0) {
						precision = 3;
					}
				}

				if (style == 'p' || style == 'P') {
					trimZeros = true;
					if (precision < 0) {
						precision = 3;
					}
					// The percent styles drop one decimal for each positive power of ten, clamped
					// to 0..precision; "p3" on 12.345 keeps 2.
					precision = MathUtil.Clamp(0, precision - exponent, precision);
				}
			}

			var integerPart = Math.Floor(value);
			var fraction = value - integerPart;
			// A fraction within 1e-12 of either end is snapped, carrying into the integer part
			// when it is close to 1.
			if (fraction > .999999999999) {
				fraction = 0d;
				integerPart++;
			} else if (fraction < 1e-12) {
				fraction = 0d;
			} else {
				// When no precision was given and the fraction is negligible next to the integer
				// part, no decimals are shown.
				if (precision < 0 && integerPart >= 1e8 * fraction) {
					precision = 0;
				}

				// Half of the last unit is added; if that carries, the fraction is cleared, so
				// 2.996 at precision 2 becomes 3.
				if (precision >= 0) {
					value += Math.Pow(10, -precision) * 0.5;
				} else {
					value += .0000005;
				}
				if (integerPart != Math.Floor(value)) {
					integerPart = Math.Floor(value);
					fraction = 0d;
				}
			}
			// A mantissa that rounded up to 10 is put back to 1 with the exponent one higher.
			if (integerPart == 10d) {
				if (style == 'e' || style == 'E') {
					exponent++;
					integerPart = 1d;
					fraction /= 10d;
				}
			}

			// A result that is entirely zero is never signed, so "-0" does not appear.
			if (integerPart == 0d && fraction == 0d) {
				negative = false;
			}
			var result = new System.Text.StringBuilder();
			if (prefix != 0) {
				result.Append(prefix);
			}
			result.Append(integerPart.ToString(StringTable.GetMessage(29006)));

			if (groupSeparator != 0) {
				// Inserts the separator every three characters from the right and stops before the
				// prefix; 1234567 with ',' gives "1,234,567".
				for (var index = result.Length - 3; index > (prefix == 0 ? 0 : 1); index -= 3) {
					result.Insert(index, groupSeparator);
				}
			}
			// Decimals appear for a positive precision, unless trimming leaves a zero fraction, or
			// for an unset precision with a nonzero fraction, using 6 digits with trailing zeros
			// removed; the modulo keeps rounding from adding a digit.
			if (precision > 0 && (!trimZeros || fraction > 0) || precision < 0 && fraction > 0) {
				var digits = precision > 0 ? precision : 6;
				var scale = (long) MathUtil.Round(Math.Pow(10d, digits));
				var fractionText = MathUtil.ToDigits((long) MathUtil.Round(fraction * scale) % scale, digits);
				if (precision < 0 || trimZeros) {
					var last = fractionText.Length - 1;
					while (last >= 0 && fractionText[last] == '0') {
						last--;
					}
					fractionText = fractionText.Substring(0, last + 1);
				}
				if (fractionText.Length > 0) {
					result.Append(separator == 0 ? DefaultDecimalSeparator : separator);
					result.Append(fractionText);
				}
			}

			// The sign is placed in front only when a nonzero digit was written.
			if (negative && sign != 0) {
				for (var index = 0; index < result.Length; index++) {
					var digit = result[index];
					if (digit >= '1' && digit <= '9') {
						result.Insert(0, sign);
						break;
					}
				}
			}

			// For example 1234 with "E2" gives "1.23E+3"; the '+' is left out for exponent forms
			// reached from 'g'/'G'.
			if (style == 'e' || style == 'E') {
				result.Append(style);
				if (exponent >= 0 && !trimZeros) {
					result.Append('+');
				}
				result.Append(exponent);
			}

			return result.ToString();
		}
		internal string Format(string format, double value)
		{
			var general = !MathUtil.IsNullOrEmpty(format) && 1 == format[0];
			if (general) {
				format = format.Substring(1);
			}
			var first = MathUtil.IsNullOrEmpty(format) ? (char) 0 : format[0];
			// Letters from NumericStyles and non-letters, including an empty format, go to number
			// formatting.
			if (NumericStyles.IndexOf(first) == -1) {
				if (first >= 'A' && first <= 'Z' || first >= 'a' && first <= 'z') {
					return FormatDate(format, value);
				}
			}
			return FormatNumber(format, value, general);
		}
		/// <summary>
		/// Passing (char)0xff for a character restores inheritance from the parent.
		/// </summary>
		internal void SetSeparators(char thousands, char decimals, char sign)
		{
			this.thousandsSeparator = thousands;
			this.decimalSeparator = decimals;
			this.negativeSign = sign;
		}
		internal void SetMonthNames(string[] names)
		{
			this.monthNames = NormalizeNames(names, 12);
		}
		internal void SetDayNames(string[] names)
		{
			this.dayNames = NormalizeNames(names, 7);
		}
		internal void SetAmPmDesignators(string am, string pm)
		{
			var designators = new string[] {
				am,
				pm
			};

			this.amPmDesignators = NormalizeNames(designators, 2);
		}
		internal void SetParent(ValueFormatter formatter)
		{
			this.parent = formatter;
		}
		/// <summary>
		/// The prior value is returned; the '@' precision token reads the current one.
		/// </summary>
		internal int SetDefaultPrecision(int precision)
		{
			var previous = this.defaultPrecision;
			this.defaultPrecision = precision;
			return previous;
		}

		/// <summary>
		/// The Get methods resolve settings in the same way: their own value, else the parent
		/// chain, else the default; for thousands the default 0 means no grouping.
		/// </summary>
		char GetThousandsSeparator()
		{
			if (this.thousandsSeparator != (char)0xff) {
				return this.thousandsSeparator;
			}
			if (this.parent != null) {
				return this.parent.GetThousandsSeparator();
			}
			return (char)0;
		}
		char GetDecimalSeparator()
		{
			if (this.decimalSeparator != (char)0xff) {
				return this.decimalSeparator;
			}
			if (this.parent != null) {
				return this.parent.GetDecimalSeparator();
			}
			return DefaultDecimalSeparator;
		}
		char GetNegativeSign()
		{
			if (this.negativeSign != (char)0xff) {
				return this.negativeSign;
			}
			if (this.parent != null) {
				return this.parent.GetNegativeSign();
			}
			return DefaultNegativeSign;
		}
		string[] GetMonthNames()
		{
			if (this.monthNames != null) {
				return this.monthNames;
			}
			if (this.parent != null) {
				return this.parent.GetMonthNames();
			}
			return DefaultMonthNames;
		}
		string[] GetDayNames()
		{
			if (this.dayNames != null) {
				return this.dayNames;
			}
			if (this.parent != null) {
				return this.parent.GetDayNames();
			}
			return DefaultDayNames;
		}
		string[] GetAmPmDesignators()
		{
			if (this.amPmDesignators != null) {
				return this.amPmDesignators;
			}
			if (this.parent != null) {
				return this.parent.GetAmPmDesignators();
			}
			return DefaultAmPmDesignators;
		}
	}

	/// <summary>
	/// Walks a comma-separated list in which "a=1,b" yields ("a","1") and then ("b",""); keys and
	/// values are not trimmed or unescaped.
	/// </summary>
	internal class AttributeReader
	{
		string text;
		string currentKey;
		string currentValue;
		int position;
		internal AttributeReader(string attributes)
		{
			this.text = attributes;
			this.position = 0;
		}
		/// <summary>
		/// Returns false once the cursor is past the text, so a trailing comma adds no empty entry,
		/// while ",," gives an entry with an empty key.
		/// </summary>
		internal virtual bool MoveNext()
		{
			if (this.position >= this.text.Length) {
				return false;
			}
			var end = this.text.IndexOf(',', this.position);
			if (-1 == end) {
				end = this.text.Length;
			}
			var equals = this.text.IndexOf('=', this.position);
			// An '=' at or after the entry's comma belongs to a later entry, so this entry gets an
			// empty value.
			if (-1 == equals || equals >= end) {
				this.currentKey = this.text.Substring(this.position, end - this.position);
				this.currentValue = "";
			} else {
				this.currentKey = this.text.Substring(this.position, equals - this.position);
				this.currentValue = this.text.Substring(equals + 1, end - (equals + 1));
			}
			this.position = end + 1;
			return true;
		}
		internal virtual string GetKey()
		{
			return this.currentKey;
		}
		internal virtual string GetValue()
		{
			return this.currentValue;
		}
	}
}
