public static class Constants
{
    // Points target of each level index 0 to 23.
    public static readonly int[] LevelTargetPoints = new int[] { 20, 30, 40, 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200, 210, 220, 230, 240, 250 };

    public enum AttackType
    {
        STOMP
    }
}
