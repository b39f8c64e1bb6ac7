/// <summary>
/// Texts indexed by GameConfig.LanguageIndex. Only English (index 0) is present.
/// </summary>
public static class LanguageData
{
    /// <summary>
    /// Every array has one entry, so looking up a text with any LanguageIndex other than 0 throws
    /// IndexOutOfRangeException; a new language needs an entry at the same position in every array.
    /// </summary>
    public static string[] SALE = { "SALE" };
    /// <summary>
    /// Neither the fields nor the arrays are read-only, so assigning to an entry changes that text
    /// for every later reader.
    /// </summary>
    public static string[] ONLINE_REWARD = { "Online reward" };
    public static string[] COLLECT = { "Collect" };
    public static string[] FIRST_TIME = { "First time x2" };
    public static string[] TODAY = { "Today" };
    public static string[] DAY = { "Day" };
    public static string[] NONE = { "None" };

    // Characters
    public static string[] BIG = { "Big" };
    /// <summary>
    /// The group headings are comments only; nothing in this class ties an entry to a character,
    /// vehicle or prop id, so callers pick the array by its name.
    /// </summary>
    public static string[] ZOMBIE = { "Zombie" };
    public static string[] PRIMAL = { "Primal" };
    public static string[] COWBOY = { "Cowboy" };

    // Vehicles
    public static string[] SHOP_CART = { "Shopping cart" };
    public static string[] IOS_CHAIR = { "Chair" };
    public static string[] SCOOTER = { "Scooter" };
    public static string[] IOS_BED = { "Hospital bed" };
    public static string[] IOS_SKATE = { "Skateboard" };
    public static string[] MOTOBIKE = { "Motorbike" };
    public static string[] IOS_FITBALL = { "Fitball" };
    public static string[] IOS_JEEP = { "Jeep" };
    public static string[] IOS_SPORTBIKE = { "Sport bike" };
    public static string[] IOS_SPORTCAR = { "Sport car" };
    public static string[] TRUCK = { "Truck" };
    public static string[] CRANE = { "Crane" };
    public static string[] BED = { "Bed" };
    public static string[] ROLLERS = { "Rollers" };
    public static string[] TABLE = { "Table" };
    public static string[] TROLLEY = { "Trolley" };
    public static string[] TUK_TUK = { "Tuk-tuk" };
    public static string[] WHEEL_CHAIR = { "Wheelchair" };

    // Props
    public static string[] BRICK_WALL = { "Brick wall" };
    public static string[] SMALL_RAMP = { "Small ramp" };
    public static string[] CINDER_BRICK_WALL = { "Cinder block wall" };
    public static string[] MEDIUM_RAMP = { "Medium ramp" };
    public static string[] BIG_RAMP = { "Big ramp" };
    public static string[] TNT = { "TNT" };
    public static string[] STEAM = { "Steam" };
    public static string[] TNT3 = { "TNT x3" };
    public static string[] SAW = { "Saw" };
    public static string[] ARROW_TURRET = { "Arrow turret" };
}
