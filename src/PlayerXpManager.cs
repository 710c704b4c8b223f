/*
 * Tracks the player's XP toward a per-level target. Start derives the target from
 * UserPrefs.currentLevel and resets the HUD texts. UpdatePlayerXp adds XP and refreshes the
 * counter text and fill image. Reaching the target schedules the level-complete call two seconds
 * later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerXpManager : SingeltonBase<PlayerXpManager>
{
    private float targetXp = 0;
    private float currentXp = 0;
    private string[] targetTags = new string[] { "Props", "TrafficCar", "Enemy" };
    /// <summary>
    /// Parallel to targetTags: index i holds the XP for tag i, so both arrays must keep the same
    /// order and length; unknown tags score 0.
    /// </summary>
    private int[] PointsArray = new int[] { 5, 10, 20 };

    void Start()
    {
        // Levels 0 to 2 use 10 XP per step and later levels use 15: level 2 gives (2+1)*10 = 30,
        // and level 3 gives (3+1)*15 = 60.
        if (UserPrefs.currentLevel == 0 || UserPrefs.currentLevel == 1 || UserPrefs.currentLevel == 2)
        {
            targetXp =(UserPrefs.currentLevel + 1) * 10;
        }
        else
        {
            targetXp = (UserPrefs.currentLevel + 1) * 15;
        }
        SingletonForScripts<References>.Instance.txtCurrentXp.text = 0.ToString();
        currentXp = 0;
        SingletonForScripts<References>.Instance.txtTargetXp.text = targetXp.ToString();
        Debug.Log("UserPrefs.currentLevel" + UserPrefs.currentLevel);
        Debug.Log("start called PlayerXpManager");
    }

    public int GetScoreTagBased(string tag)
    {
        for (var i = 0; i < targetTags.Length; i++)
        {
            if (targetTags[i].Equals(tag))
            {
                return PointsArray[i];
            }
        }
        return 0;
    }


    public void UpdatePlayerXp(float incomingXP)
    {
        currentXp = currentXp + incomingXP;
        if (currentXp >= targetXp)
        {
            // XP is clamped to the target so the counter never shows more than the goal and the
            // fill comes out at exactly 1.
            currentXp = targetXp;
            
            SingletonForScripts<References>.Instance.txtCurrentXp.text = targetXp.ToString();
            SingletonForScripts<References>.Instance.playerXpPoints.GetComponent<Image>().fillAmount = currentXp / targetXp;
            Invoke("LevelComplete", 2f);
        }
        else
        {
            SingletonForScripts<References>.Instance.txtCurrentXp.text = currentXp.ToString();
            SingletonForScripts<References>.Instance.playerXpPoints.GetComponent<Image>().fillAmount = currentXp / targetXp;
        }
    }

    void LevelComplete()
    {
        FindObjectOfType<GameOverManager>().LevelComplete();
    }
}
