/*
 * Fills a drop-down list with every installed font family and owner-draws each entry as the
 * family's name in a 12-pixel italic face. Families with no italic style are drawn in a fixed
 * fallback face instead. The list starts on the first installed family and cannot be typed into.
 */
namespace FilterEditor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class FontFamilyComboBox : ThemedComboBox
	{
		// Methods
		public FontFamilyComboBox()
		{
			foreach (FontFamily family in FontFamily.Families)
			{
				this.Items.Add(family);
			}
			// With no installed families, indexing Families[0] throws.
			this.SelectedItem = FontFamily.Families[0];
			DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

			this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.HandleDrawItem);
		}

		// Event handlers
		private void HandleDrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Index is -1 when no list item is being drawn, such as an empty edit area, and
			// nothing is painted then.
			if (e.Index != -1)
			{
				if (sender != null)
				{
					e.DrawBackground();

					e.DrawFocusRectangle();

					// Items hold the FontFamily objects added in the constructor, so this cast
					// matches them.
					FontFamily family = (FontFamily)this.Items[e.Index];

					// A family without an italic style falls back to a fixed face, so items are
					// still drawn by name.
					if (family.IsStyleAvailable(FontStyle.Italic))
					{
						using (System.Drawing.Font font = new System.Drawing.Font(family, 12f, FontStyle.Italic, GraphicsUnit.Pixel))
						using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black))
						{
							// GetName(0) asks for the family name in the neutral language, id 0.
							e.Graphics.DrawString(family.GetName(0), font, brush, e.Bounds);
						}

						return;
					}

					using (System.Drawing.Font fallbackFont = new System.Drawing.Font(StringPool.ReadString(588), 12f, FontStyle.Italic, GraphicsUnit.Pixel))
					using (System.Drawing.SolidBrush fallbackBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black))
					{
						e.Graphics.DrawString(family.GetName(0), fallbackFont, fallbackBrush, e.Bounds);
					}
				}
			}
		}
	}
}
