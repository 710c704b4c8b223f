using UnityEngine;

/// <summary>
/// Analytics events, written to the log (the analytics service is not part of the game).
/// </summary>
public class GAManager : SingeltonBase<GAManager>
{
    public void LogDesignEvent(string eventName)
    {
        Debug.Log("GA design event: " + eventName);
    }

    public void LogResourceEvent(bool isSource, string currency, float amount, string itemType, string itemId)
    {
        Debug.Log("GA resource event: " + (isSource ? "source " : "sink ") + currency + " " + amount + " " + itemType + " " + itemId);
    }
}
