using UnityEngine;

public class Goal {

    #region PROPS

    public int Reward { get; set; }
    public GoalType Type { get; private set; }
    public float Amount { get; private set; }
    public bool InOneDismount { get; private set; }
    public string Description { get; private set; }

    #endregion

    #region CONSTRUCTOR

    public Goal(GoalType type, int level, bool inOneDismount) {
        // The reward grows with both level and type value; for example, level 3 with a type value
        // of 2 gives (3 + 2) * 10 = 50.
        Reward = (level + (int)type) * 10;

        Type = type;
        InOneDismount = inOneDismount;
        switch (Type) {
            case GoalType.Score:
                // Once-only goals are capped so that one run can still reach them; cumulative
                // goals keep growing. For example, level 200 gives 51000, which is capped to
                // 50000.
                Amount = 1000 + 250 * level;
                if(inOneDismount && Amount > 50000)
                    Amount = 50000;
                Description = string.Format("Score {0} points", Amount);
                break;
            case GoalType.Bones:
                Amount = 1 + level;
                if(inOneDismount && Amount > 12)
                    Amount = 12;
                Description = string.Format("Break bone {0} times", Amount);
                break;
            case GoalType.Flips:
                Amount = 1 + level;
                if(inOneDismount && Amount > 10)
                    Amount = 10;
                Description = string.Format("Make {0} flips", Amount);
                break;
            case GoalType.Air:
                Amount = 2 + level;
                if(inOneDismount && Amount > 15)
                    Amount = 15;
                Description = string.Format("Hold in air {0} seconds", Amount);
                break;
            case GoalType.VehicleParts:
                Amount = 1 + level;
                if(inOneDismount && Amount > 5)
                    Amount = 5;
                Description = string.Format("Break {0} vehicle parts", Amount);
                break;
            case GoalType.ScoreWithoutVehicle:
                Amount = 500 + 150 * level;
                if(inOneDismount && Amount > 10000)
                    Amount = 10000;
                Description = string.Format("Score {0} points without vehicle", Amount);
                break;
            case GoalType.Velocity:
                // Speed can't be summed across runs, so this goal is always once-only and capped.
                InOneDismount = true;
                Amount = 20 + 5 * level;
                if(InOneDismount && Amount > 100)
                    Amount = 100;
                Description = string.Format("Reach {0} km/h", Amount);
                break;
            case GoalType.TNT:
                Amount = 1 + level;
                if(inOneDismount && Amount > 10)
                    Amount = 10;
                Description = string.Format("Explode {0} TNT", Amount);
                break;
            case GoalType.Arrows:
                Amount = 1 + level;
                if(inOneDismount && Amount > 10)
                    Amount = 10;
                Description = string.Format("Get hit from arrows {0} times", Amount);
                break;
            case GoalType.Saws:
                Amount = 20 + 10 * level;
                if(inOneDismount && Amount > 200)
                    Amount = 200;
                Description = string.Format("Get hit from saws {0} times", Amount);
                break;
            case GoalType.ScoreAlive:
                Amount = 200 + 200 * level;
                if(inOneDismount && Amount > 25000)
                    Amount = 25000;
                Description = string.Format("Score {0} points without head break", Amount);
                break;
            case GoalType.Meters:
                Amount = 30 + 20 * level;
                if(inOneDismount && Amount > 250)
                    Amount = 250;
                Description = string.Format("Move {0}m", Amount);
                break;
        }
        
        if (InOneDismount) {
            Description += " at once";
        }
    }
    #endregion

    #region METHODS

    public bool CheckForComplete(float amount) {
        // Completion is inclusive: reaching exactly Amount counts.
        return amount >= Amount;
    }

    public string GetAmountDescription(float amount) {
        // Both values are truncated to whole numbers for display.
        return string.Format("({0}/{1})", (long)amount, (long)Amount);
    }
    #endregion
}
