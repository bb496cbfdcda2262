using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Extension methods the game's scripts share.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Runs the action after the given seconds as a coroutine of mb, so it stops with mb.
    /// </summary>
    public static void WaitAndDo(this MonoBehaviour mb, float seconds, Action action)
    {
        mb.StartCoroutine(WaitAndDoRoutine(seconds, action));
    }

    private static IEnumerator WaitAndDoRoutine(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    public static void ReplaceWith(this GameObject self, GameObject other)
    {
        self.SetActive(false);
        other.SetActive(true);
    }

    public static float ClampAngle0360(this float angle)
    {
        angle %= 360f;
        return angle < 0 ? angle + 360f : angle;
    }

    public static float ClampAngle_180(this float angle)
    {
        angle = angle.ClampAngle0360();
        return angle > 180f ? angle - 360f : angle;
    }

    /// <summary>
    /// Unit vector at the given angle, counterclockwise from the right.
    /// </summary>
    public static Vector2 DegreeToVector2(this float degree)
    {
        double radians = degree * Math.PI / 180.0;
        return new Vector2((float)Math.Cos(radians), (float)Math.Sin(radians));
    }

    /// <summary>
    /// The screen point relative to the canvas's position.
    /// </summary>
    public static Vector2 ScreenToCanvasPoint(this RectTransform canvas, Vector2 screenPoint)
    {
        return screenPoint - (Vector2)canvas.position;
    }

    public static void Play(this AudioClip clip)
    {
        AudioManager.instance.Play(clip);
    }
}
