/*
 * Plain data holding only an order ID and order name.
 */
namespace BaseData
{
    public class JuiceInfo
    {
        public int OrderID    { get; set; }
        public string OrderName { get; set; }
    }
}
