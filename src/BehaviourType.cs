/// <summary>
/// Integer codes 0 to 3 naming four behaviours, used as constants.
/// </summary>
public static class BehaviourType
{
    public const int Relax = 0;
    public const int Defence = 1;
    public const int Flying = 2;
    public const int Vehicle = 3;
}
