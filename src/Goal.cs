/*
 * Describes one level goal: its type, target amount, coin reward and display text, all fixed in
 * the constructor. The target grows linearly with the level from GlobalParameters base and
 * per-level values. For once-only goals, a target above that type's maximum is replaced by a fixed
 * cap. GameplayController compares the collected progress against it with CheckForComplete.
 */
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
        // Example: level 2 with a type whose enum value is 3 gives (2+3)*10 = 50 coins.
        Reward = (level + (int)type) * 10;

        Type = type;
        InOneDismount = inOneDismount;
        // A type with no case here keeps Amount 0, which any non-negative progress completes.
        switch (Type) {
            case GoalType.Score:
                // Level 0 gives BASE_SCORE, and each further level adds LEVEL_SCORE.
                Amount = GlobalParameters.BASE_SCORE + GlobalParameters.LEVEL_SCORE * level;
                // The cap applies only to once-only goals. Cumulative targets grow without limit.
                if(inOneDismount && Amount > GlobalParameters.MAX_SCORE)
                    Amount = 50000;
                Description = string.Format("Score {0} points", Amount);
                break;
            case GoalType.Bones:
                Amount = GlobalParameters.BASE_BONE + GlobalParameters.LEVEL_BONE * level;
                if(inOneDismount && Amount > GlobalParameters.MAX_BONE)
                    Amount = 12;
                Description = string.Format("Break bone {0} times", Amount);
                break;
            case GoalType.Flips:
                Amount = GlobalParameters.BASE_FLIP + GlobalParameters.LEVEL_FLIP * level;
                if(inOneDismount && Amount > GlobalParameters.MAX_FLIP)
                    Amount = 10;
                Description = string.Format("Make {0} flips", Amount);
                break;
            case GoalType.Air:
                Amount = GlobalParameters.BASE_AIR + GlobalParameters.LEVEL_AIR * level;
                if(inOneDismount && Amount > GlobalParameters.MAX_AIR)
                    Amount = 15;
                Description = string.Format("Hold in air {0} seconds", Amount);
                break;
            case GoalType.VehicleParts:
                Amount = GlobalParameters.BASE_VEHICLE_PARTS + GlobalParameters.LEVEL_VEHICLE_PARTS * level;
                if(inOneDismount && Amount > GlobalParameters.MAX_VEHICLE_PARTS)
                    Amount = 5;
                Description = string.Format("Break {0} vehicle parts", Amount);
                break;
            case GoalType.ScoreWithoutVehicle:
                Amount = GlobalParameters.BASE_WITHOUT_VEHICLE + GlobalParameters.LEVEL_WITHOUT_VEHICLE * level;
                if(inOneDismount && Amount > GlobalParameters.MAX_WITHOUT_VEHICLE)
                    Amount = 10000;
                Description = string.Format("Score {0} points without vehicle", Amount);
                break;
            case GoalType.Velocity:
                // Speed can't be summed across runs, so this goal is always once-only and capped.
                InOneDismount = true;
                Amount = GlobalParameters.BASE_VELOCITY + GlobalParameters.LEVEL_VELOCITY * level;
                if(InOneDismount && Amount > GlobalParameters.MAX_VELOCITY)
                    Amount = 100;
                Description = string.Format("Reach {0} km/h", Amount);
                break;
            case GoalType.TNT:
                Amount = GlobalParameters.BASE_TNT + GlobalParameters.LEVEL_TNT * level;
                if(inOneDismount && Amount > GlobalParameters.MAX_TNT)
                    Amount = 10;
                Description = string.Format("Explode {0} TNT", Amount);
                break;
            case GoalType.Arrows:
                Amount = GlobalParameters.BASE_ARROWS + GlobalParameters.LEVEL_ARROWS * level;
                if(inOneDismount && Amount > GlobalParameters.MAX_ARROWS)
                    Amount = 10;
                Description = string.Format("Get hit from arrows {0} times", Amount);
                break;
            case GoalType.Saws:
                Amount = GlobalParameters.BASE_SAWS + GlobalParameters.LEVEL_SAWS * level;
                if(inOneDismount && Amount > GlobalParameters.MAX_SAWS)
                    Amount = 200;
                Description = string.Format("Get hit from saws {0} times", Amount);
                break;
            case GoalType.ScoreAlive:
                Amount = GlobalParameters.BASE_ALIVE + GlobalParameters.LEVEL_ALIVE * level;
                if(inOneDismount && Amount > GlobalParameters.MAX_ALIVE)
                    Amount = 25000;
                Description = string.Format("Score {0} points without head break", Amount);
                break;
            case GoalType.Meters:
                Amount = GlobalParameters.BASE_METERS + GlobalParameters.LEVEL_METERS * level;
                if(inOneDismount && Amount > GlobalParameters.MAX_METERS)
                    Amount = 250;
                Description = string.Format("Move {0}m", Amount);
                break;
        }
        
        // Added after the switch, so a Velocity goal always gets the suffix.
        if (InOneDismount) {
            Description += " at once";
        }
    }
    #endregion

    #region METHODS

    public bool CheckForComplete(float amount) {
        // The comparison is inclusive, so reaching exactly the target completes the goal.
        return amount >= Amount;
    }

    public string GetAmountDescription(float amount) {
        // Both values are truncated. Example: 12.7 against 20 shows "(12/20)".
        return string.Format("({0}/{1})", (long)amount, (long)Amount);
    }
    #endregion
}
