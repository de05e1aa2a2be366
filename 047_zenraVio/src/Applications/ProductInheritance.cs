namespace zenraVio.Applications
{
    /// <summary>
    /// One row of the product inheritance information: a product and the product it inherits from.
    /// </summary>
    public class ProductInheritance
    {
        public int ProductId { get; set; }

        public string ProductName { get; set; }

        public int InheritancedProductId { get; set; }
    }
}
