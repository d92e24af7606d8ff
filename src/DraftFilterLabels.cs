/*
 * Named integer codes for draft-search filters, player positions, player attributes and form
 * labels. Each member's number is set explicitly rather than by declaration order, so reordering
 * members changes nothing.
 */
namespace Sollano.WBM.Controls
{
    public enum DraftFilterLabels
    {
        AGE = 20890,
        NATIONALITY = 20889,
        CITIZENSHIP = 20888,
        CONTRACT_STATUS = 20882,
        TRANSFER_FEE = 20873,
        Worth = 20874,
        POINT_GUARD = 20887,
        SHOOTING_GUARD = 20879,
        SMALL_FORWARD = 20880,
        POWER_FORWARD = 20881,
        CENTER = 20883,
        PLAYER_HEIGHT = 20886,
        INJURY_RISK = 20834,
        JUMPING = 20866,
        QUICKNESS = 20867,
        SPEED = 20869,
        POWER = 20840,
        STAMINA = 20868,
        THREE_POINT_SHOOTING = 20855,
        TWO_POINT_SHOOTING = 20856,
        INSIDE_SCORING = 20857,
        DRIVE_SCORING = 20859,
        FREE_THROWS = 20838,
        BALL_HANDLING = 20858,
        PASSING = 20845,
        MARKING = 20846,
        STEALING = 20836,
        BLOCKING = 20849,
        DEFENSIVE_REBOUND = 20848,
        OFFENSIVE_REBOUND = 20847,
        EXPERIENCE = 20865,
        PLAYER_SEARCH = 20896,
        FILTERS = 20891,
        SEARCH = 911,
        SKIP_SELECTION = 21390,
        LABEL_EXIT = 21388,
        RESULTS = 20898,
        SEARCH_AGAIN = 21394,
        TOTAL_RESULTS = 20897,
        DRAFT= 21393,
        /// <summary>
        /// CLOSE_FORM has the same value as LABEL_EXIT, so the two compare equal, and turning that
        /// number back into a name can give either one.
        /// </summary>
        CLOSE_FORM = 21388,
        FROM = 21395,
        TEAM = 21397,
        TO = 21396,
        /// <summary>
        /// This is the only negative member, so it cannot coincide with any of the positive codes
        /// above.
        /// </summary>
        DRAFT_TEAM_NAME=-9999,
    }
}
