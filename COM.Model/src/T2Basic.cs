/*
 * Names of the basic-data fields (brand, delivery place, grade, warehouse) under which a grid row
 * takes its default values: the column names of the product rows that the trading server sends.
 */
namespace COM.Model
{
    public static class T2Basic
    {
        public const string Brand = "brand";
        public const string DeliveryPlace = "deliveryplace";
        public const string Grade = "grade";
        public const string Warehouse = "warehouse";
    }
}
