// Stand-in for the UnbiasedTime asset: a local clock for the game's cooldown timers, which the host
// can move on (the `away` command) to play an absence.
using System;

public class UnbiasedTime
{
    static UnbiasedTime instance;
    public static UnbiasedTime Instance { get { return instance ?? (instance = new UnbiasedTime()); } }

    public static TimeSpan Offset = TimeSpan.Zero;

    public DateTime Now() { return DateTime.Now + Offset; }
}
