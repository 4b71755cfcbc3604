// Stand-in for the iTween library: MoveTo, RotateTo and ColorTo each put a tween component on the
// target that eases its position, rotation or renderer material colour (easeOutExpo, iTween's
// default) over the given seconds of game time; a new tween of the same kind replaces the old one.
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    Vector3 from, to;
    Color colorFrom, colorTo;
    float time, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, "move", time).to = position; }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, "rotate", time).to = rotation; }
    public static void ColorTo(GameObject target, Color color, float time) { Launch(target, "color", time).colorTo = color; }

    static iTween Launch(GameObject target, string kind, float time)
    {
        foreach (Component c in target.components)
        {
            if (c is iTween && ((iTween)c).kind == kind) { Destroy(c); }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.time = time;
        return tween;
    }

    void Start()
    {
        if (kind == "move") { from = transform.position; }
        if (kind == "rotate") { from = transform.eulerAngles; }
        if (kind == "color") { colorFrom = GetComponent<MeshRenderer>().material.color; }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = elapsed >= time ? 1 : 1 - (float)System.Math.Pow(2, -10 * elapsed / time);
        if (kind == "move") { transform.position = Vector3.Lerp(from, to, t); }
        if (kind == "rotate") { transform.eulerAngles = Vector3.Lerp(from, to, t); }
        if (kind == "color") { GetComponent<MeshRenderer>().material.color = Color.Lerp(colorFrom, colorTo, t); }
        if (elapsed >= time) { Destroy(this); }
    }
}
