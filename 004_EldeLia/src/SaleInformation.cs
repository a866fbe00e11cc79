namespace EldeLia
{
    /// <summary>
    /// How a sale is paid.
    /// </summary>
    public enum OutgoingType
    {
        Cash = 0,
        ElectronicPayment = 1
    }

    /// <summary>
    /// One sale line of a check: name, quantity and price.
    /// </summary>
    public class SaleInformation
    {
        private string name = string.Empty;
        private int quantity = 1;
        private decimal price;
        private OutgoingType outgoingType = OutgoingType.Cash;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        public OutgoingType OutgoingType
        {
            get { return outgoingType; }
            set { outgoingType = value; }
        }
    }
}
