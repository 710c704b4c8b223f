/*
 * Awards score points for objects the player hits, found either by object name or by tag, and
 * shows a short "+N" popup. Start picks one of three point tables by level. Each updater adds to
 * the shared Variables.points and triggers the text animation. After 1.7 seconds DisableText
 * clears the popup and refreshes the HUD prey count. On the hit that reaches
 * Constants.LevelTargetPoints for the current level, the popup shows the gain capped at the points
 * that were still needed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PointsManager : MonoBehaviour
{
    // Objects' scores
    private int[] PointsArray;
    public Text points_text;
    private int LastPoints;
    /// <summary>
    /// targetNames covers only the first 16 table entries; a name and a tag at the same index share
    /// a points value, such as "human" and "Enemy" at index 0.
    /// </summary>
    private string[] targetNames = new string[] { "human", "tree", "bench", "light", "trashCan", "mailBox", "phoneBooth", "hydrant", "fences", "tank", "TrafficCar", "bush", "building", "superVillian", "train", "Building" };
    /// <summary>
    /// Lookups stop at the first match, so the tag "Building" always uses index 12, never 15.
    /// </summary>
    private string[] targetTags = new string[] { "Enemy", "Tree", "Bench", "Lights", "TrashCan", "MailBox", "PhoneBooth", "Hydrant", "Fences", "Tanks", "TrafficCar", "Bush", "Building", "SuperVillian", "Train", "Building" ,"TrafficLights", "Robot","Prey" };

    public void Awake()
    {
        Variables.points = 0;
    }
    // Use this for initialization
    void Start()
    {
        // PointsArray is only built here, so every scoring method needs Start to have run first.
        // The tiers are levels up to 5, 6 to 22, and above 22. Each table has 19 entries to line
        // up with targetTags.
        if (UserPrefs.currentLevel <= 5)
        {
            PointsArray = new int[] { 8, 2, 2, 2, 2, 2, 2, 2, 1, 6, 10, 1, 10, 10, 15, 10, 2, 15, 20 };
        }
        else if (UserPrefs.currentLevel > 5 && UserPrefs.currentLevel <= 22)
        {
            PointsArray = new int[] { 10, 5, 4, 5, 6, 5, 7, 5, 3, 15, 15, 3, 12, 20, 15, 15, 3, 20, 30 };
        }
        else
        {
            PointsArray = new int[] { 30, 10, 6, 7, 6, 7, 7, 9, 4, 40, 25, 3, 22, 80, 60, 20, 4, 50, 70 };
        }
    }

    // Update the point system by the target hit
    public void updateScore(String name)
    {
        for (var i = 0; i < targetNames.Length; i++)
        {
            if (targetNames[i].Equals(name))
            {
                LastPoints = Variables.points;
                Variables.points = Variables.points + PointsArray[i];

                points_text.GetComponent<Animator>().SetTrigger("Play");
                // On the hit that reaches the target the popup shows only the points still
                // missing. With target 100 and LastPoints 95, a hit worth 8 gives 103 points but
                // displays "+5". If LastPoints had already reached the target, the difference is
                // not positive and LastPoints itself is shown.
                if(Variables.points >= Constants.LevelTargetPoints[UserPrefs.currentLevel])
                {
                    if(Constants.LevelTargetPoints[UserPrefs.currentLevel] - LastPoints <= 0)
                    {
                        points_text.text = "+" + LastPoints;
                    }
                    else
                    {
                        points_text.text = "+" + (Constants.LevelTargetPoints[UserPrefs.currentLevel] -  LastPoints);
                    }
                }
                else
                {
                    points_text.text = "+" + PointsArray[i];
                }

                // Each matching hit schedules its own DisableText, so rapid hits each clear the
                // text and refresh the prey count once.
                Invoke("DisableText", 1.7f);
                break;
            }
        }
    }

    void DisableText()
    {
        points_text.text = string.Empty;
        SingletonForScripts<References>.Instance._eventHandlerHUD.setPreyCount();
    }



    // Update the point system by the target hit
    public void updateScoreTagBased(String tag)
    {
        for (var i = 0; i < targetTags.Length; i++)
        {
            if (targetTags[i].Equals(tag))
            {

                LastPoints = Variables.points;
                Variables.points = Variables.points + PointsArray[i];

                points_text.GetComponent<Animator>().SetTrigger("Play");
                if (Variables.points >= Constants.LevelTargetPoints[UserPrefs.currentLevel])
                {
                    if (Constants.LevelTargetPoints[UserPrefs.currentLevel] - LastPoints <= 0)
                    {
                        points_text.text = "+" + LastPoints;
                    }
                    else
                    {
                        points_text.text = "+" + (Constants.LevelTargetPoints[UserPrefs.currentLevel] - LastPoints);
                    }
                }
                else
                {
                    points_text.text = "+" + PointsArray[i];
                }

                Invoke("DisableText", 1.7f);
                break;
            }
        }
    }

    public int GetScoreNameBased(string name)
    {
        for (var i = 0; i < targetNames.Length; i++)
        {
            if (targetNames[i].Equals(name))
            {
                return PointsArray[i];
            }
        }
        return 0;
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

    /// <summary>
    /// Adds an explicit amount instead of looking one up in PointsArray, with the same popup,
    /// target capping and 1.7-second clear.
    /// </summary>
    public void UpdateScore(int score)
    {
        LastPoints = Variables.points;
        Variables.points = Variables.points + score;

        points_text.GetComponent<Animator>().SetTrigger("Play");
        if (Variables.points >= Constants.LevelTargetPoints[UserPrefs.currentLevel])
        {
            points_text.text = "+" + (Constants.LevelTargetPoints[UserPrefs.currentLevel] - LastPoints);
        }
        else
        {
            points_text.text = "+" + score;
        }

        Invoke("DisableText", 1.7f);
    }
}
