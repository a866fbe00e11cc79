/*
 * Describes a paper feed by a count that defaults to 1, with a fixed height of 25 and width of 12.
 */
using EldeLia;

namespace FrPrinter
{
	internal class FeedLine
	{
		private const int height = 25;
		private const int width = 12;

		private int quantity;

		public FeedLine()
		{
			quantity = 1;
		}

		public FeedLine(int height)
		{
			// Inside this constructor, height means the parameter, so it sets Quantity and Height
			// stays 25.
			quantity = height;
		}

		public int Quantity
		{
			get
			{
				return quantity;
			}
		}

		public int Height
		{
			get
			{
				return height;
			}
		}

		public int Width
		{
			get
			{
				return width;
			}
		}
	}
}
