/*
 * A singleton that turns its background object on; a missing reference is skipped.
 */
using UnityEngine;

public class SubMenuManager : SingeltonBase<SubMenuManager>
{
    public GameObject background;

    public void EnableBackground()
    {
        if (background)
        {
            background.SetActive(true);
        }
    }
}
