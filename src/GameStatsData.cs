/// <summary>
/// GameStatsDataToTransfer:
///     Encapsulates the data that is sent back to the StatsRecieverInterface
/// </summary>
public class GameStatsData
{
    #region Member Variables

    /// <summary>
    /// The empty constructor assigns nothing, so every field starts at its type's default of zero
    /// until a caller sets it through the matching property.
    /// </summary>
    private int _numberOfKills;
    private float killPercentage;
    /// <summary>
    /// Held as a double, unlike the float score fields; TimeTaken reads and writes it directly with
    /// no unit conversion.
    /// </summary>
    private double _timeTakenSeconds;
    private float _timePercentage;
    private float _accuracy;
    private float _stealth;
    private float _points;
    private float _rating;
    private int _level;

    #endregion

    #region Constructors

    /// <summary>
    /// Values will all be initialized to 0
    /// </summary>
    public GameStatsData()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Each property is a plain pass-through with no range checks, so percentages, ratings and
    /// counts are stored exactly as given, including negative or over-100 values.
    /// </summary>
    public float KillPercentage
    {
        get { return killPercentage; }
        set { killPercentage = value; }
    }

    public float TimePercentage
    {
        get { return _timePercentage; }
        set { _timePercentage = value; }
    }

    public float Accuracy
    {
        get { return _accuracy; }
        set { _accuracy = value; }
    }

    public int NumberOfKills
    {
        get { return _numberOfKills; }
        set { _numberOfKills = value; }
    }

    public float Points
    {
        get { return _points; }
        set { _points = value; }
    }

    public float Rating
    {
        get { return _rating; }
        set { _rating = value; }
    }

    public float Stealth
    {
        get { return _stealth; }
        set { _stealth = value; }
    }

    /// <summary>
    /// Maps to _timeTakenSeconds despite the different name.
    /// </summary>
    public double TimeTaken
    {
        get { return _timeTakenSeconds; }
        set { _timeTakenSeconds = value; }
    }

    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    #endregion
}
