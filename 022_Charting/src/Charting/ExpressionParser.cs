/*
 * Evaluates an arithmetic expression in a slice of a string by recursive descent: ParseExpression
 * handles addition and subtraction, ParseTerm the multiplicative operators, ParseFactor a leading
 * sign, and ParsePrimary numbers or parenthesized subexpressions. All share one cursor, and
 * NextToken advances it, leaving the next operand text in token and the delimiter that ended it in
 * currentChar, which each loop then inspects.
 */
using System;

namespace Charting
{
	internal class ExpressionParser
	{
		internal ExpressionParser(string expression, int start, int end)
		{
			this.text = expression;
			this.position = start;
			this.end = end;
		}

		internal double Evaluate()
		{
			return this.ParseExpression();
		}

		private double ParseExpression()
		{
			double num = this.ParseTerm();
			while (this.currentChar == '+' || this.currentChar == '-')
			{
				if (this.currentChar == '+')
				{
					num += this.ParseTerm();
				}
				else
				{
					num -= this.ParseTerm();
				}
			}
			return num;
		}

		private double ParseTerm()
		{
			double num = this.ParseFactor();
			// Any operator-set character other than '%', '*' and '^' falls through to division;
			// '^' shares this precedence and groups left, so 2^3^2 gives 64.
			while (this.currentChar != '\0' && StringTable.GetMessage(35945).IndexOf(this.currentChar) != -1)
			{
				char c = this.currentChar;
				if (c <= '%')
				{
					if (c == '%')
					{
						num %= this.ParseFactor();
						continue;
					}
				}
				else
				{
					if (c == '*')
					{
						num *= this.ParseFactor();
						continue;
					}
					if (c == '^')
					{
						num = Math.Pow(num, this.ParseFactor());
						continue;
					}
				}
				double num2 = this.ParseFactor();
				// Division by zero never throws: 0/0 gives 1, 5/0 gives 1.79e308 and -5/0 gives
				// -1.79e308.
				if (num2 == 0.0)
				{
					if (num == 0.0)
					{
						num = 1.0;
					}
					else if (num > 0.0)
					{
						num = 1.79e+308;
					}
					else
					{
						num = -1.79e+308;
					}
				}
				else
				{
					num /= num2;
				}
			}
			return num;
		}

		private double ParseFactor()
		{
			this.NextToken();
			bool flag = false;
			// An empty token before '+' or '-' marks a unary sign, so the sign is consumed before
			// reading the operand.
			if (this.token.Length == 0 && ('-' == this.currentChar || '+' == this.currentChar))
			{
				flag = (this.currentChar == '-');
				this.NextToken();
			}
			double num = this.ParsePrimary();
			if (!flag)
			{
				return num;
			}
			return -num;
		}

		private double ParsePrimary()
		{
			if (this.token.Length == 0)
			{
				if ('(' != this.currentChar)
				{
					// An empty operand that is not an opening parenthesis counts as zero.
					return 0.0;
				}
				double result = this.ParseExpression();
				// Moves past the closing delimiter, so currentChar holds the operator after the
				// parentheses.
				this.NextToken();
				return result;
			}
			return MathUtil.ParseDouble(this.token);
		}

		private void NextToken()
		{
			this.token = string.Empty;
			this.currentChar = '\0';
			if (this.position != -1)
			{
				this.position = MathUtil.SkipWhitespace(this.text, this.position);
			}
			if (this.position == -1 || this.position >= this.end)
			{
				return;
			}
			int num = MathUtil.IndexOfAny(this.text, this.position, StringTable.GetMessage(35954));
			if (num == this.position)
			{
				string text = this.text;
				int num2 = this.position;
				this.position = num2 + 1;
				this.currentChar = text[num2];
				return;
			}
			// Keeps an exponent such as 1e-5 in one token by skipping a sign that follows E or e
			// in a digit-led token.
			if (num > 0 && num + 1 < this.end && (this.text[num] == '+' || this.text[num] == '-') && this.text[this.position] >= '0' && this.text[this.position] <= '9' && (this.text[num - 1] == 'E' || this.text[num - 1] == 'e'))
			{
				num = MathUtil.IndexOfAny(this.text, num + 1, StringTable.GetMessage(35954));
			}
			if (num == -1 || num >= this.end)
			{
				num = this.end;
			}
			this.token = this.text.Substring(this.position, num - this.position).Trim();
			this.currentChar = ((num < this.end) ? this.text[num] : '\0');
			this.position = num + ((num < this.end) ? 1 : 0);
		}

		private string text;

		private int position;

		private int end;

		private string token;

		internal char currentChar;
	}
}
