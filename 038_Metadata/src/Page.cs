namespace Metadata
{
	using System.Collections.Generic;

	/// <summary>
	/// A page with a header, sections, a body and a footer.
	/// </summary>
	public class Page : Node3
	{
		/// <summary>
		/// The header.
		/// </summary>
		public CompositeNode Header;

		/// <summary>
		/// The sections.
		/// </summary>
		public List<Section> Sections;

		/// <summary>
		/// The footer.
		/// </summary>
		public CompositeNode Footer;

		/// <summary>
		/// The body.
		/// </summary>
		public CompositeNode Body;

		/// <summary>
		/// Children of this object
		/// </summary>
		public override IEnumerable<Node3> Children()
		{
			// Children are yielded in the same order Accept writes them: header, sections, body,
			// footer.
			if (this.Header != null)
				yield return this.Header;

			// Sections must be set, even if only to an empty list, because iterating a null list
			// throws here and in Accept.
			foreach (Section row in this.Sections)
				yield return row;

			if (this.Body != null)
				yield return this.Body;

			if (this.Footer != null)
				yield return this.Footer;
		}

		/// <inheritdoc />
		public override void Accept(HtmlWriter writer)
		{
			if (this.Header != null)
			{
				Emitter.WriteMarkup(writer, StringTable.GetCode(13446));
				// Each opening markup is paired with Indent and each closing write with Unindent, so
				// the writer's depth ends where it started.
				writer.Indent();

				this.Header.Accept(writer);

				writer.Unindent();
				Emitter.WriteMarkup(writer, StringTable.GetCode(1695));
			}

			foreach (Section section in this.Sections)
				section.Accept(writer);

			// A null body or footer is skipped entirely, so no empty wrapper is written.
			if (this.Body != null)
			{
				Emitter.WriteMarkup(writer, StringTable.GetCode(13459));
				writer.Indent();

				this.Body.Accept(writer);

				writer.Unindent();
				Emitter.WriteMarkup(writer, StringTable.GetCode(1695));
			}

			if (this.Footer != null)
			{
				Emitter.WriteMarkup(writer, StringTable.GetCode(13474));
				writer.Indent();

				this.Footer.Accept(writer);

				writer.Unindent();
				Emitter.WriteMarkup(writer, StringTable.GetCode(1695));
			}
		}

		/// <summary>
		/// A section of the page.
		/// </summary>
		public class Section : CompositeNode
		{
			/// <summary>
			/// The anchor.
			/// </summary>
			public NamedValue2 Anchor;

			/// <summary>
			/// The caption.
			/// </summary>
			public TextRun Caption;

			/// <summary>
			/// Initialize a new instance of the <see cref="Section"/> class.
			/// </summary>
			public Section() : base(new Node3[0])
			{
			}

			public override void Accept(HtmlWriter writer)
			{
				writer.Write(StringTable.GetCode(205944));

				// The anchor's own name is the link text, so Anchor must not be null.
				writer.WriteLink(this.Anchor.Name, this.Anchor, false);
				// The caption is optional. When set, it follows the link after a single space.
				if (this.Caption != null)
				{
					writer.Write(' ');
					writer.Write(this.Caption.Text);
				}

				Emitter.WriteMarkup(writer, StringTable.GetCode(115518));
				writer.Indent();
	
				// Writes the section's child nodes, which start as an empty array from the
				// constructor.
				base.Accept(writer);
	
				writer.Unindent();
				Emitter.WriteMarkup(writer, StringTable.GetCode(1695));
			}
		}
	}
}
