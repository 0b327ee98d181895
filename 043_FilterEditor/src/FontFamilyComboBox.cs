namespace FilterEditor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Lists every installed font family, each item drawn in its own typeface.
	/// </summary>
	public class FontFamilyComboBox : ThemedComboBox
	{
		// Methods
		public FontFamilyComboBox()
		{
			foreach (FontFamily family in FontFamily.Families)
			{
				this.Items.Add(family);
			}
			// Selects the first installed family, so the list is never shown with no selection.
			this.SelectedItem = FontFamily.Families[0];
			DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

			this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.HandleDrawItem);
		}

		// Event handlers
		private void HandleDrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (e.Index != -1)
			{
				if (sender != null)
				{
					e.DrawBackground();

					e.DrawFocusRectangle();

					FontFamily family = (FontFamily)this.Items[e.Index];

					// A family without a regular style falls back to a fixed face, so items are
					// still drawn by name.
					if (family.IsStyleAvailable(FontStyle.Regular))
					{
						System.Drawing.Font font = new System.Drawing.Font(family, 12f, FontStyle.Italic, GraphicsUnit.Pixel);

						e.Graphics.DrawString(family.GetName(0), font, new System.Drawing.SolidBrush(System.Drawing.Color.Black), e.Bounds);

						return;
					}

					// The fallback face name comes from the string pool, entry 588.
					System.Drawing.Font fallbackFont = new System.Drawing.Font(StringPool.ReadString(588), 12f, FontStyle.Italic, GraphicsUnit.Pixel);

					e.Graphics.DrawString(family.GetName(0), fallbackFont, new System.Drawing.SolidBrush(System.Drawing.Color.Black), e.Bounds);
				}
			}
		}
	}
}
