// Replacement of the outside tween script iTween, written from its callers (MoveSample, RotateSample):
// MoveBy/RotateBy ease the object by x/y/z over "time" after "delay", once or ping-pong forever.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount;
    bool rotate, pingPong, back;
    float time = 1, delay, elapsed;
    string easeType;
    Vector3 startPosition;
    Quaternion startRotation;
    bool begun;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, false);

    // RotateBy counts x/y/z in whole turns.
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, true);

    static void Launch(GameObject target, Hashtable args, bool rotate)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.amount = new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0)) * (rotate ? 360 : 1);
        tween.time = Number(args, "time", 1);
        tween.delay = Number(args, "delay", 0);
        // Only string values are read here, and a loopType other than pingPong, loop included,
        // runs once; iTween also takes its EaseType and LoopType enums and repeats on loop.
        tween.easeType = args["easeType"] as string;
        tween.pingPong = (args["loopType"] as string) == "pingPong";
    }

    static float Number(Hashtable args, string key, float defaultValue) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : defaultValue;

    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!begun)
        {
            begun = true;
            startPosition = transform.position;
            startRotation = transform.localRotation;
        }
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / time);
        float eased = t >= 1 ? 1 : Ease(t);
        Apply(back ? 1 - eased : eased);
        if (t < 1) return;
        if (!pingPong)
        {
            Destroy(this);
            return;
        }
        back = !back;
        elapsed = 0;
    }

    void Apply(float f)
    {
        if (rotate) transform.localRotation = startRotation * Quaternion.Euler(amount * f);
        else transform.position = startPosition + amount * f;
    }

    float Ease(float t)
    {
        if (easeType == "easeInOutExpo")
        {
            t *= 2;
            if (t < 1) return 0.5f * Mathf.Pow(2, 10 * (t - 1));
            return 0.5f * (2 - Mathf.Pow(2, -10 * (t - 1)));
        }
        if (easeType == "easeInOutBack")
        {
            float s = 1.70158f * 1.525f;
            t *= 2;
            if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
            t -= 2;
            return 0.5f * (t * t * ((s + 1) * t + s) + 2);
        }
        // Any other ease type, or none, runs linearly here; iTween eases by easeOutExpo when no
        // type is given.
        return t;
    }
}
