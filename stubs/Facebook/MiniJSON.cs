// Stand-in for MiniJSON and the Facebook SDK's copy of it (small JSON readers): two scripts import the
// namespaces but call nothing in them, so each holds just an empty Json class.
namespace MiniJSON
{
    public static class Json
    {
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
    }
}
