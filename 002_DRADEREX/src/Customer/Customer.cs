namespace Customer
{
    public class Customer
    {
    }
}
