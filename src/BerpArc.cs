/*
 * Eased interpolation helpers. The float Berp clamps t to 0..1, warps it with a decaying sine term
 * so the motion overshoots and settles, then lerps; the vector overloads apply it per component.
 */
using UnityEngine;

public class BerpArc : MonoBehaviour
{
    public BerpArc()
    {
    }

    public static float Berp(float start, float end, float value)
    {
        value = Mathf.Clamp01(value);
        // At value 0 the warp yields 0, and at 1 the sine term is multiplied by zero, giving
        // exactly 1, so the endpoints land on start and end.
        value = (Mathf.Sin(((value * 3.14159274f) * (0.2f + (2.5f * value * value * value)))) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + 1.2f * (1f - value));
        return (start + ((end - start) * value));
    }

    public static Vector2 Berp(Vector2 start, Vector2 end, float value)
    {
        return new Vector2
        {
            x = Berp(start.x, end.x, value),
            y = Berp(start.y, end.y, value)
        };
    }

    public static Vector3 Berp(Vector3 start, Vector3 end, float value)
    {
        return new Vector3
        {
            x = Berp(start.x, end.x, value),
            y = Berp(start.y, end.y, value),
            z = Berp(start.z, end.z, value)
        };
    }
}
