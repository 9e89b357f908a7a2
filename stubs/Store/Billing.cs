// Stand-in for the app store's billing service (no store is reachable here). It answers every
// purchase unpaid; only a test's own call may set ApprovedByTest to make it approve. A restore
// finds nothing bought.
using System;
using System.Collections.Generic;

public static class Billing
{
    public static bool ApprovedByTest;
    public static readonly List<string> Asked = new List<string>();

    public static void Purchase(string product, Action<bool> done)
    {
        Asked.Add(product);
        done(ApprovedByTest);
    }

    public static void Restore(Action<string[]> done)
    {
        Asked.Add("restore");
        done(new string[0]);
    }
}
