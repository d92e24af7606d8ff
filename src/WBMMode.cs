/*
 * Application modes as distinct bit values from 1 to 64, so several can be combined into one
 * value.
 */
namespace Sollano.WBM.Controls
{
    public enum WBMMode
    {
        Browse = 1,
        Match = 2,
        DailyUpdate = 4,
        Setup = 8,
        CreateGame = 16,
        FacilitiesForm = 32,
        RegisterForm = 64,
    }
}
