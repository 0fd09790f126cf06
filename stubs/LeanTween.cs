// A small replacement of the LeanTween library, not the library: move, moveLocalX, rotate and
// cancelAll. Each tween goes linearly from the value at the call to the target over that many
// seconds of game time, advanced each frame by a runner object in the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private readonly List<Tween> tweens = new List<Tween>();

    private class Tween
    {
        public float duration;
        public float elapsed;
        public Action<float> apply;
    }

    private static void add(float duration, Action<float> apply)
    {
        if (runner == null || runner.gameObject.destroyed)
        {
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        runner.tweens.Add(new Tween { duration = duration, apply = apply });
    }

    public static void move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.position;
        add(time, t => gameObject.transform.position = from + (to - from) * t);
    }

    public static void moveLocalX(GameObject gameObject, float to, float time)
    {
        float from = gameObject.transform.localPosition.x;
        add(time, t => gameObject.transform.localPosition.x = from + (to - from) * t);
    }

    public static void rotate(GameObject gameObject, Vector3 to, float time)
    {
        Quaternion from = gameObject.transform.rotation;
        Quaternion target = Quaternion.Euler(to.x, to.y, to.z);
        add(time, t => gameObject.transform.rotation = Quaternion.Slerp(from, target, t));
    }

    public static void cancelAll()
    {
        runner?.tweens.Clear();
    }

    void Update()
    {
        foreach (Tween tween in tweens.ToArray())
        {
            tween.elapsed += Time.deltaTime;
            float t = Math.Min(1, tween.elapsed / tween.duration);
            tween.apply(t);
            if (t >= 1)
            {
                tweens.Remove(tween);
            }
        }
    }
}
