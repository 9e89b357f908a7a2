// Stand-in for the Messenger asset (a static, named-event bus): the game only ever calls Cleanup, on level
// load and on disable, to drop every listener left in the event table.
using System;
using System.Collections.Generic;

public static class Messenger
{
    static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void Cleanup()
    {
        eventTable.Clear();
    }
}
