/*
 * Holds an ordered list of line styles tied to one owning editor, where a style is referred to by
 * its index. Both AddLineStyle overloads bind new styles to that owner and return the new style's
 * index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using VelneNo.Common;
using VelneNo.Editor.Serialization;

namespace VelneNo.Editor {
	[Serializable]
	public class EditLineStyles: List<IEditLineStyle>, IEditLineStyles {
		public EditLineStyles() {}
		
		public EditLineStyles(ISyntaxEdit owner) {
			this.owner = owner;
		}
		
		public virtual int AddLineStyle() {
			this.Add(new EditLineStyle(owner));
			return this.Count - 1;
		}
		
		public virtual int AddLineStyle(string name, Color foreColor, Color backColor, Color penColor, int imageIndex, LineStyleOptions options) {
			this.Add(new EditLineStyle(owner, name, foreColor, backColor, penColor, imageIndex, options));
			return this.Count - 1;
		}
		
		/// <summary>
		/// Clears first, then rebuilds each source style as a new style owned by this list's editor
		/// rather than sharing the source objects.
		/// </summary>
		public virtual void Assign(IEditLineStyles source) {
			int idx;
			
			this.Clear();
			foreach (IEditLineStyle style in source) {
				idx = this.AddLineStyle(style.Name, style.ForeColor, style.BackColor, style.PenColor, style.ImageIndex, style.Options);
			}
		}
		
		/// <summary>
		/// Returns the first style whose name matches by ordinal string equality, or -1 when none
		/// does.
		/// </summary>
		public virtual int IndexOfName(string name) {
			for (int i = 0; i < this.Count; i++) {
				if (this[i].Name == name) {
					return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Reads outside 0..Count-1 return null rather than throwing; writes have no such guard.
		/// </summary>
		public new IEditLineStyle this[int Index] {
			get {
				if (Index >= 0 && Index < this.Count) {
					return base[Index];
				}
				return null;
			}
			set {
				base[Index] = value;
			}
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ISerializationInfo SerializationInfo {
			get {
				return new XmlEditLineStylesInfo(this);
			}
			set {
				value.FixupReferences(this);
			}
		}
		
		private ISyntaxEdit owner = null;
	}
}
