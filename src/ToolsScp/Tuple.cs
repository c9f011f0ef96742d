/*
 * Holds two values in writable public fields, such as the two counts AIEffect returns.
 */
namespace ToolsScp
{
    public class Tuple<A, B>
    {
        public A T1;
        public B T2;

        public Tuple(A t1, B t2)
        {
            T1 = t1;
            T2 = t2;
        }
    }
}
