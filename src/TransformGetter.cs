/*
 * Holds references to a figure's spine, leg, foot, arm and head transforms plus an arrow end
 * point, tagged with a VehicleID; it has fields only and no behaviour.
 */
using UnityEngine;

public class TransformGetter : MonoBehaviour
{
    public int VehicleID;
    public Transform arrowEnd;
    public Transform spine1;
    public Transform spine2;
    public Transform spine3;
    public Transform LegLU;
    public Transform LegLL;
    public Transform FootL;
    public Transform LegRU;
    public Transform LegRL;
    public Transform FootR;
    public Transform ArmLU;
    public Transform ArmLL;
    public Transform ArmRU;
    public Transform ArmRL;
    public Transform Head;
}
