/// <summary>
/// Keeps a player's score per category plus a total. AddScore adds to the category picked by type,
/// then recomputes the total from all six categories. Reset sets every field to zero.
/// </summary>
public class PlayerScore
{
    public enum ScoreType
    {
        Air,
        Flip,
        Damage,
        Break,
        Tear,
        Vehicle,
    }
    public long TotalScore;
    public long AirScore;
    public long FlipScore;
    public long DamageScore;
    public long BreakScore;
    public long TearScore;
    public long VehicleScore;
    /// <summary>
    /// Negative scores lower both the category and the total, and the long fields can grow past int
    /// range. A cast value outside the enum matches no case and changes nothing.
    /// </summary>
    public void AddScore(int score, ScoreType type)
    {
        switch (type)
        {
            case ScoreType.Air:
                AirScore += score;
                CalTotalScore();
                break;
            case ScoreType.Flip:
                FlipScore += score;
                CalTotalScore();
                break;
            case ScoreType.Damage:
                DamageScore += score;
                CalTotalScore();
                break;
            case ScoreType.Break:
                BreakScore += score;
                CalTotalScore();
                break;
            case ScoreType.Tear:
                TearScore += score;
                CalTotalScore();
                break;
            case ScoreType.Vehicle:
                VehicleScore += score;
                CalTotalScore();
                break;
        }
    }

    public void Reset()
    {
        TotalScore = 0;
        AirScore = 0;
        FlipScore = 0;
        DamageScore = 0;
        BreakScore = 0;
        TearScore = 0;
        VehicleScore = 0;
    }
    void CalTotalScore()
    {
        // The total is summed afresh, so with Air 100, Flip 50 and then AddScore(20, Tear), it
        // comes to 170.
        TotalScore = AirScore + FlipScore + DamageScore + BreakScore + TearScore + VehicleScore;
    }
}
