/*
 * Wraps one SaleInformation given to the constructor and exposes it through a read-only property.
 */
using System.Xml.Serialization;
using EldeLia;

namespace FrPrinter
{
	internal class SaleLine
	{
		private SaleInformation sale;

		public SaleLine(SaleInformation sale)
		{
			this.sale = sale;
		}

		public EldeLia.SaleInformation SaleInformation
		{
			get
			{
				return sale;
			}
		}
	}
}
