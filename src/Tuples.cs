// Small value tuples the detail code groups bars with (diameter and count, grade lists, ...).
// Each sits in the namespace its callers import; the items are read back through methods.

namespace Singles
{
    /// <summary>One value.</summary>
    public class Single<T>
    {
        private readonly T item;
        public Single(T item) { this.item = item; }
        public T Item() { return item; }
    }
}

namespace Couples
{
    /// <summary>A key and a value; A3CuacSpN gives the key.</summary>
    public class Couple<T1, T2>
    {
        private readonly T1 first;
        private readonly T2 second;
        public Couple(T1 first, T2 second) { this.first = first; this.second = second; }
        public T1 A3CuacSpN() { return first; }
    }
}

namespace Doubles
{
    /// <summary>A key and the items grouped under it.</summary>
    public class Duo<T1, T2>
    {
        private readonly T1 first;
        private readonly T2 second;
        public Duo(T1 first, T2 second) { this.first = first; this.second = second; }
    }
}

namespace Pairs
{
    /// <summary>Two values.</summary>
    public class Pair<T1, T2>
    {
        private readonly T1 first;
        private readonly T2 second;
        public Pair(T1 first, T2 second) { this.first = first; this.second = second; }
        public T1 First() { return first; }
        public T2 Second() { return second; }
    }
}

namespace Twins
{
    /// <summary>Two values (a group id and its count).</summary>
    public class Twin<T1, T2>
    {
        private readonly T1 first;
        private readonly T2 second;
        public Twin(T1 first, T2 second) { this.first = first; this.second = second; }
        public T1 First() { return first; }
        public T2 Second() { return second; }
    }
}

namespace Triples
{
    /// <summary>Three values.</summary>
    public class Triple<T1, T2, T3>
    {
        private readonly T1 first;
        private readonly T2 second;
        private readonly T3 third;
        public Triple(T1 first, T2 second, T3 third) { this.first = first; this.second = second; this.third = third; }
        public T1 First() { return first; }
        public T2 Second() { return second; }
        public T3 Third() { return third; }
    }
}
