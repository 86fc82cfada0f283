// Stand-in for iTween (tweening library, not available here): MoveTo only. The tween is a component on the target
// that waits "delay" seconds, then moves it along "path" (or to "position") over "time" seconds, eased in and
// out on a sine, and then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutSine }

    public enum LoopType { none }

    private Vector3[] _path;
    private float _delay;
    private float _time;
    private float _elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._path = args.Contains("path")
            ? (Vector3[])args["path"]
            : new Vector3[] { target.transform.position, (Vector3)args["position"] };
        tween._delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween._time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        if (_elapsed < _delay)
        {
            return;
        }
        float t = _time > 0f ? Math.Min(1f, (_elapsed - _delay) / _time) : 1f;
        float eased = (float)(1.0 - Math.Cos(Math.PI * t)) / 2f;
        float along = eased * (_path.Length - 1);
        int i = Math.Min((int)along, Math.Max(0, _path.Length - 2));
        transform.position = _path.Length == 1 ? _path[0] : _path[i] + (_path[i + 1] - _path[i]) * (along - i);
        if (t >= 1f)
        {
            Destroy(this);
        }
    }
}
