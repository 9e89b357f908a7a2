// The "LoadingScene": the bar, its shadow, the figure that walks along it and its end mark. The
// first time it also holds the kit's kept object with CC_Interface (a boot object, loaded once).
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        static void Loading()
        {
            if (!CC_Interface.Current)
            {
                var cc = Root("CC_Interface");
                cc.AddComponent<CC_KeepObjects>();
                cc.AddComponent<CC_Interface>();
            }
            var canvas = Root("Canvas");
            var shadow = Image(canvas, "Shadow");
            var bar = Image(canvas, "Loading");
            var girl = Child(canvas, "Girl");
            var end = Child(canvas, "Destination");
            end.transform.localPosition = new Vector3(300, 0, 0);
            var ls = canvas.AddComponent<LoadingScene>();
            ls.shadow = shadow.gameObject;
            ls.loading = bar.gameObject;
            ls.girl = girl.transform;
            ls.destination = end.transform;
            Done();
        }
    }
}
