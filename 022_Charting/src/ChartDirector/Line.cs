/*
 * Holds one straight segment's two end points, color and width, which the public setters change,
 * and draws it as a single call to the draw area's line method.
 */
namespace ChartDirector
{
	public class Line : DrawObj
	{
		private int m_x1;
		private int m_y1;
		private int m_x2;
		private int m_y2;
		private int m_color = unchecked((int) 0xffff0001);
		private int m_width = 1;
		
		public Line()
		{
		}

		/// <summary>
		/// Only forwards to the base class.
		/// </summary>
		public override void  setZOrder(int z)
		{
			base.setZOrder(z);
		}

		public virtual void  setPos(int x1, int y1, int x2, int y2)
		{
			this.m_x1 = x1;
			this.m_y1 = y1;
			this.m_x2 = x2;
			this.m_y2 = y2;
		}
		public virtual void  setColor(int c)
		{
			this.m_color = c;
		}
		public virtual void  setWidth(int w)
		{
			this.m_width = w;
		}
		internal override void DrawLine(DrawArea d)
		{
			d.line(m_x1, m_y1, m_x2, m_y2, m_color, m_width);
		}
		
	}
}
