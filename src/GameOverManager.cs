/*
 * Both outcomes go through EndLevel. It sets References.isLevelEnded and Variables.isLevelEnd,
 * leaves shooting mode and hides the robot and car controls. Whichever of LevelComplete or
 * LevelFail is called first wins, and later calls do nothing.
 */
using UnityEngine;

/// <summary>
/// Ends the level once and opens the level-complete or level-failed screen.
/// </summary>
public class GameOverManager : MonoBehaviour
{
    public void LevelComplete()
    {
        if (EndLevel())
        {
            Instantiate(Resources.Load("uGUIMenus/LevelComplete"));
        }
    }

    public void LevelFail()
    {
        if (EndLevel())
        {
            Instantiate(Resources.Load("uGUIMenus/LevelFail"));
        }
    }

    bool EndLevel()
    {
        References references = SingletonForScripts<References>.Instance;
        if (references.isLevelEnded)
        {
            return false;
        }
        references.isLevelEnded = true;
        Variables.isLevelEnd = true;
        references._playerControllerModified.DisableShootingMode();
        references.HideRoboControlles();
        references.HideCarControlles();
        return true;
    }
}
