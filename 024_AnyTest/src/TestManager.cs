/*
 * Supplies a fixed greeting string through an instance method, using no state.
 */
namespace Any.Test
{
    public class TestManager
    {
        public string SayHello()
        {
            return "Hello,World!";
        }
    }
}
