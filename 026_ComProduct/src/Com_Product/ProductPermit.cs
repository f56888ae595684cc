namespace Com_Product
{
    public class ProductPermit : IProductPermit
    {
        public ProductPermit()
        {
        }

        public bool Browse()
        {
            return true;
        }

        public bool Create()
        {
            return true;
        }

        public bool Audit()
        {
            return true;
        }

        public bool Modify()
        {
            return true;
        }

        public bool Delete()
        {
            return true;
        }

        public bool ProductSize(int productTotalSize)
        {
            return true;
        }

        public bool ProductSort(string productSort)
        {
            return true;
        }
    }
}
