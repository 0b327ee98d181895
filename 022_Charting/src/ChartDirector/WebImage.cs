/*
 * Holds a rendered image's bytes, size, timestamp and id, and is marked serializable. It also
 * keeps a view rectangle that ParseQuery fills from a query string of key=number pairs joined by
 * '&'.
 */
using System;
using System.Web;

namespace ChartDirector
{
	[Serializable()]
	public class WebImage
	{
		public byte[] image;
		public int width;
		public int height;
		public long timeStamp;
		public string id;

		public WebImage()
		{
		}

		internal int ViewLeft;
		internal int ViewTop;
		internal int ViewWidth;
		internal int ViewHeight;

		/// <summary>
		/// Keys are read from their first character (w, h) or, for v, the second (l, t, w, h);
		/// other keys are skipped. For "w=300&amp;vl=10", the first pass parses 300 into width,
		/// then startPos moves past '&amp;'. With no further '&amp;', the value runs to the end,
		/// and 10 goes to ViewLeft. Int32.Parse throws on a non-numeric value.
		/// </summary>
		internal void  ParseQuery(string imgMapTag)
		{
			int startPos = 0;
			while (startPos < imgMapTag.Length - 2)
			{
				int strVal1 = imgMapTag.IndexOf((System.Char) '=', startPos);
				int strVal2 = imgMapTag.IndexOf((System.Char) '&', strVal1);
				if (strVal2 == - 1)
					strVal2 = imgMapTag.Length;
				int num = System.Int32.Parse(imgMapTag.Substring(strVal1 + 1, (strVal2) - (strVal1 + 1)));
				switch (imgMapTag[startPos])
				{
					case 'w': 
						width = num;
						break;
					
					case 'h': 
						height = num;
						break;
					
					case 'v': 
						switch (imgMapTag[startPos + 1])
						{
							case 'l': 
								ViewLeft = num;
								break;
							
							case 't': 
								ViewTop = num;
								break;
							
							case 'w': 
								ViewWidth = num;
								break;
							
							case 'h': 
								ViewHeight = num;
								break;
						}
						break;
				}
				startPos = strVal2 + 1;
			}
		}
	}
}
