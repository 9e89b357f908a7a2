/// <summary>
/// Unordered pair of strings: both CompareTo overloads and Equals accept either order, and
/// GetHashCode sums the two hashes, so (x, y) and (y, x) are equal and hash alike.
/// </summary>
public class BombPair {
    public string a, b;

    public BombPair(string pa, string pb) {
        a = pa;
        b = pb;
    }

    public override bool Equals(object obj) {
        return obj is BombPair && CompareTo(obj as BombPair);
    }
    public override int GetHashCode() {
        return a.GetHashCode() + b.GetHashCode();
    }
    public bool CompareTo(BombPair pair) {
        bool c = false;
        c = c || (pair.a == a && pair.b == b);
        c = c || (pair.a == b && pair.b == a);
        return c;
    }
    public bool CompareTo(string pa, string pb) {
        bool c = false;
        c = c || (pa == a && pb == b);
        c = c || (pa == b && pb == a);
        return c;
    }
}
