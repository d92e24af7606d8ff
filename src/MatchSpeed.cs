/*
 * Match playback speeds as doubling values 1, 2, 4 and 8.
 */
namespace Sollano.WBM.Controls
{
    public enum MatchSpeed
    {
        Normal = 1,
        Fast = 2,
        Faster = 4,
        Fastest = 8,
    }
}
