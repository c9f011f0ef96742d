/*
 * Holds three values of any types in public fields, which stay writable after construction.
 */
namespace ToolsScp
{
    public class Triple<A, B, C>
    {
        public A T1;
        public B T2;
        public C T3;

        public Triple(A t1, B t2, C t3)
        {
            T1 = t1;
            T2 = t2;
            T3 = t3;
        }
    }
}
