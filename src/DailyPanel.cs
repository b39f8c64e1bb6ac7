using UnityEngine;

/// <summary>
/// The daily bonus panel that holds the ItemBonus items.
/// </summary>
public class DailyPanel : MonoBehaviour
{
}
