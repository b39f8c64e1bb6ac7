/*
 * Holds only compile-time constants, with no state or methods: float force, damage and score
 * thresholds first, then named triples of BASE, LEVEL and MAX values.
 */
using UnityEngine;

public class GlobalParameters
{
    /// <summary>
    /// Being const, each value is inlined into calling code at compile time, so changing one means
    /// rebuilding every assembly that reads it.
    /// </summary>
    public const float STICK_BREAK_FORCE = 100000f;
    public const float VEHICLE_BREAK_FORCE = 50000f;
    public const float HOLDER_BREAK_FORCE = 2000f;
    /// <summary>
    /// This MIN and MAX pair bounds a range from 40 to 300.
    /// </summary>
    public const float MIN_SIMULATE_FORCE = 40f;
    public const float MAX_SIMULATE_FORCE = 300f;
    public const float MIN_STICKMAN_DAMAGE = 20f;
    public const float STICK_DAMAGE_TO_BREAK = 50f;
    public const float STICK_AIR_SCORE = 100f;
    public const float STICK_FLIP_SCORE = 200f;

    /// <summary>
    /// In every triple, MAX is larger than BASE; the score triple is long throughout.
    /// </summary>
    public const long BASE_SCORE = 1000;
    public const long LEVEL_SCORE = 250;
    public const long MAX_SCORE = 50000;

    /// <summary>
    /// In the later triples, LEVEL is long while BASE and MAX are int, so arithmetic that mixes
    /// them gives a long.
    /// </summary>
    public const int BASE_BONE = 1;
    public const long LEVEL_BONE = 1;
    public const int MAX_BONE = 12;

    public const int BASE_FLIP = 1;
    public const long LEVEL_FLIP = 1;
    public const int MAX_FLIP = 10;

    public const int BASE_AIR = 2;
    public const long LEVEL_AIR = 1;
    public const int MAX_AIR = 15;

    public const int BASE_VEHICLE_PARTS = 1;
    public const long LEVEL_VEHICLE_PARTS = 1;
    public const int MAX_VEHICLE_PARTS = 5;

    public const int BASE_WITHOUT_VEHICLE = 500;
    public const long LEVEL_WITHOUT_VEHICLE = 150;
    public const int MAX_WITHOUT_VEHICLE = 10000;

    public const int BASE_VELOCITY = 20;
    public const long LEVEL_VELOCITY = 5;
    public const int MAX_VELOCITY = 100;

    public const int BASE_TNT = 1;
    public const long LEVEL_TNT = 1;
    public const int MAX_TNT = 10;

    public const int BASE_ARROWS = 1;
    public const long LEVEL_ARROWS = 1;
    public const int MAX_ARROWS = 10;

    public const int BASE_SAWS = 20;
    public const long LEVEL_SAWS = 10;
    public const int MAX_SAWS = 200;

    public const int BASE_ALIVE = 200;
    public const long LEVEL_ALIVE = 200;
    public const int MAX_ALIVE = 25000;

    public const int BASE_METERS = 30;
    public const long LEVEL_METERS = 20;
    public const int MAX_METERS = 250;
}
