/*
 * Carries a tag, text and a settable Handled flag for header drawing events; the user-margin
 * variant also carries a line number.
 */
using System;

namespace VelneNo.Editor {
	public class DrawHeaderEventArgs: EventArgs {
		public bool Handled = false;
		public string Tag;
		public string Text;
		
		public DrawHeaderEventArgs(string tag) {
			this.Tag = tag;
		}
	}
	
	public class DrawUserMarginEventArgs: DrawHeaderEventArgs {
		public int Line;
		
		public DrawUserMarginEventArgs(string tag, int line): base(tag) {
			this.Line = line;
		}
	}
}
