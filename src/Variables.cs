/// <summary>
/// Static game-run state that is not saved; the HUD reads points and GameOverManager sets
/// isLevelEnd.
/// </summary>
public static class Variables
{
    public static int points;
    public static bool isAttack;
    public static bool isLevelComplete;
    public static bool isLevelEnd;
    public static bool isLevelFail;
    public static int repetitionFire;
}
