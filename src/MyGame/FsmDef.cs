/*
 * Holds two procedure-name strings for state machines and a running-or-paused status.
 */
namespace MyGame
{
    public static class FsmDef
    {
        public const string GamePrucedure = "GamePrucedure";
        public const string BattlePrucedure = "BattlePrucedure";
    }

    public enum FsmStatus
    {
        Running = 0,
        Pause = 1,
    }
}
