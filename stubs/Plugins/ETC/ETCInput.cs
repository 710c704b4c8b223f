// Stand-in for the Easy Touch Controls input: the touch pad sets named axes, scripts read them.
using System.Collections.Generic;

public static class ETCInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    public static void SetAxis(string name, float value)
    {
        axes[name] = value;
    }

    public static float GetAxis(string name)
    {
        float value;
        return axes.TryGetValue(name, out value) ? value : 0f;
    }
}
