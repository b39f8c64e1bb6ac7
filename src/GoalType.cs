/// <summary>
/// Goal kinds numbered 1 through 12, so no member has the value zero.
/// </summary>
public enum GoalType
{
   Score = 1,
   Bones = 2,
   Flips = 3,
   Air = 4,
   VehicleParts = 5,
   ScoreWithoutVehicle = 6,
   Velocity = 7,
   TNT = 8,
   Arrows = 9,
   Saws = 10,
   ScoreAlive = 11,
   Meters = 12,
}
