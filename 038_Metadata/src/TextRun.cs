namespace Metadata
{
	/// <summary>
	/// A run of text.
	/// </summary>
	public class TextRun
	{
		/// <summary>
		/// The text.
		/// </summary>
		public string Text;

		/// <summary>
		/// Whether the text is escaped.
		/// </summary>
		public bool IsEscaped;

		/// <summary>
		/// The label.
		/// </summary>
		public NamedValue2 Label;

		/// <summary>
		/// The format.
		/// </summary>
		public Style Format;

		/// <summary>
		/// The tip.
		/// </summary>
		public Hint Tip;

		/// <summary>
		/// Gets a value indicating whether the format is active.
		/// </summary>
		public bool HasActiveStyle 
		{ 
			get
			{
				// A style that is present but inactive counts as no style. The null check comes
				// first so a missing Format never throws.
				return this.Format != null && this.Format.IsActive;
			}
		}

		/// <summary>
		/// Gets a value indicating whether a tip is set.
		/// </summary>
		public bool HasTip
		{ 
			get
			{
				return this.Tip != null;
			}
		}

		/// <inheritdoc />
		public override string ToString()
		{
			// Returns the raw text, which may be null, ignoring escaping, label, style and tip.
			return this.Text;
		}
	}
}
