/*
 * Static helpers for mapping a point between cameras, parity checks and a random sign.
 */
using UnityEngine;

public static class CustomUtils {
    public const int maxTutorialLevel = 5;

    public static Vector2 ConvertPoint(Vector2 poin, Camera Cam)
    {
        // Projects through the main camera to screen space, then back to world space through Cam.
        return Cam.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(poin));
    }

    public static bool IsEven(float f)
    {
        // The cast truncates toward zero, so 3.7 counts as 3 (odd).
        return ((int)f % 2 == 0);
    }

    public static bool IsEven(int i)
    {
        return (i % 2 == 0);
    }

    public static int RandomSign()
    {
        return Random.value < 0.5f ? 1 : -1;
    }
}
