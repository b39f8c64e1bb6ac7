/// <summary>
/// Five slot kinds with implicit values 0 to 4, with COIN first.
/// </summary>
public enum SLOT_TYPE
{
   COIN, CHARACTER, VEHICLE, PROP, MAP
}
