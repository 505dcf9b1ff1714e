/*
 * Wraps a single friend point total in a settable property.
 */
namespace Model
{
    public class Data_friendPoint
    {
        public Data_friendPoint() { }
        public int friendPoint { get; set; }
    }
}
