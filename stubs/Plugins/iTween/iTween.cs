// Stand-in for the iTween plug-in: Hash and a scale shake that settles back after its time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Real iTween has many more ease types.
    /// </summary>
    public enum EaseType { linear }

    Vector3 amount;
    Vector3 originalScale;
    float timeLeft;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // A trailing odd argument is dropped; real iTween logs an error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ShakeScale(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>();
        if (!tween)
        {
            tween = target.AddComponent<iTween>();
            tween.originalScale = target.transform.localScale;
        }
        tween.amount = new Vector3(ToFloat(args["x"]), ToFloat(args["y"]), ToFloat(args["z"]));
        tween.timeLeft = args.ContainsKey("time") ? ToFloat(args["time"]) : 1f;
    }

    static float ToFloat(object value)
    {
        return value == null ? 0 : System.Convert.ToSingle(value);
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        if (timeLeft > 0)
        {
            transform.localScale = originalScale + Vector3.Scale(amount, Random.insideUnitSphere);
        }
        else
        {
            transform.localScale = originalScale;
            Destroy(this);
        }
    }
}
