/*
 * Places the Player-tagged object at a per-level spawn point: the children of
 * player_position_parent, in hierarchy order, are the spawn points, indexed by
 * UserPrefs.currentLevel.
 */
using UnityEngine;

public class PlayerAndLevelsPositionListener : MonoBehaviour
{
    Transform[] player_position_per_level;
    public Transform player_position_parent;
    Transform player;
    /// <summary>
    /// IMPORTANT : set currentLevel variable first before calling this function !
    /// </summary>
    public void SetStart()
    {
        // Set position of player according to current level number
        GetPositions();
        player = GameObject.FindWithTag("Player").transform;
        // Level 0 uses the first child and level 2 the third; a level number at or past the child
        // count throws IndexOutOfRangeException.
        var level_position = player_position_per_level[UserPrefs.currentLevel];
        player.position = new Vector3(level_position.position.x, level_position.position.y, level_position.position.z);
        player.rotation = Quaternion.Euler(level_position.eulerAngles.x, level_position.eulerAngles.y, level_position.eulerAngles.z);
    }
    void GetPositions()
    {
        // Rebuilt on every call, so changes to the children are picked up.
        player_position_per_level = new Transform[player_position_parent.childCount];
        for (int i = 0; i < player_position_parent.childCount; i++)
        {
            player_position_per_level[i] = player_position_parent.GetChild(i);
        }
    }
}
