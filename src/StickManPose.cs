/*
 * Holds one stickman pose read from a JSON node: a vehicle id, an arrow end point, and two
 * parallel sets of fourteen body-part vectors, the plain set and a set read from keys with a "T"
 * suffix. The constructor fills every field at once, turning each string value into a Vector3
 * through stringtoVector3, so one malformed value throws and no pose is built. The class is plain
 * data with public fields and no component behaviour.
 */
using System.Globalization;
using SimpleJSON;
using UnityEngine;

public class StickManPose
{
    /// <summary>
    /// Taken from the node's "Vehicle" key as an integer; every other field comes from an "x:y:z"
    /// string.
    /// </summary>
    public int VehicleID;
    public Vector3 arrowEnd;
    public Vector3 spine1;
    public Vector3 spine2;
    public Vector3 spine3;
    public Vector3 LegLU;
    public Vector3 LegLL;
    public Vector3 FootL;
    public Vector3 LegRU;
    public Vector3 LegRL;
    public Vector3 FootR;
    public Vector3 ArmLU;
    public Vector3 ArmLL;
    public Vector3 ArmRU;
    public Vector3 ArmRL;
    public Vector3 Head;

    /// <summary>
    /// Second set of the same fourteen parts, each filled from its plain counterpart's key plus
    /// "T", e.g. "LegLU" gives "LegLUT".
    /// </summary>
    public Vector3 spine1T;
    public Vector3 spine2T;
    public Vector3 spine3T;
    public Vector3 LegLUT;
    public Vector3 LegLLT;
    public Vector3 FootLT;
    public Vector3 LegRUT;
    public Vector3 LegRLT;
    public Vector3 FootRT;
    public Vector3 ArmLUT;
    public Vector3 ArmLLT;
    public Vector3 ArmRUT;
    public Vector3 ArmRLT;
    public Vector3 HeadT;

    /// <summary>
    /// Keys are exact names such as "Spine1" or "ArmRL", read in the order below, and the first
    /// parse failure leaves the constructor by exception.
    /// </summary>
    public StickManPose(JSONNode node)
    {
        VehicleID = node["Vehicle"].AsInt;
        arrowEnd = stringtoVector3(node["Arrow"].Value);
        spine1 = stringtoVector3(node["Spine1"].Value);
        spine2 = stringtoVector3(node["Spine2"].Value);
        spine3 = stringtoVector3(node["Spine3"].Value);
        Head = stringtoVector3(node["Head"].Value);
        LegLU = stringtoVector3(node["LegLU"].Value);
        LegLL = stringtoVector3(node["LegLL"].Value);
        FootL = stringtoVector3(node["FootL"].Value);
        LegRU = stringtoVector3(node["LegRU"].Value);
        LegRL = stringtoVector3(node["LegRL"].Value);
        FootR = stringtoVector3(node["FootR"].Value);
        ArmLU = stringtoVector3(node["ArmLU"].Value);
        ArmLL = stringtoVector3(node["ArmLL"].Value);
        ArmRU = stringtoVector3(node["ArmRU"].Value);
        ArmRL = stringtoVector3(node["ArmRL"].Value);

        spine1T = stringtoVector3(node["Spine1T"].Value);
        spine2T = stringtoVector3(node["Spine2T"].Value);
        spine3T = stringtoVector3(node["Spine3T"].Value);
        HeadT = stringtoVector3(node["HeadT"].Value);
        LegLUT = stringtoVector3(node["LegLUT"].Value);
        LegLLT = stringtoVector3(node["LegLLT"].Value);
        FootLT = stringtoVector3(node["FootLT"].Value);
        LegRUT = stringtoVector3(node["LegRUT"].Value);
        LegRLT = stringtoVector3(node["LegRLT"].Value);
        FootRT = stringtoVector3(node["FootRT"].Value);
        ArmLUT = stringtoVector3(node["ArmLUT"].Value);
        ArmLLT = stringtoVector3(node["ArmLLT"].Value);
        ArmRUT = stringtoVector3(node["ArmRUT"].Value);
        ArmRLT = stringtoVector3(node["ArmRLT"].Value);
    }

    /// <summary>
    /// Expects "x:y:z", e.g. "1.5:-2:0" gives (1.5, -2, 0). Parts after the third are ignored.
    /// Fewer than three parts, or a part that is not a number, throws. The decimal separator is a
    /// dot whatever the current culture.
    /// </summary>
    private Vector3 stringtoVector3(string input)
    {
        // Each coordinate splits the whole string again and takes its own index, so "3:4:5" is
        // split three times and yields 3, 4 and 5.
        var x = float.Parse(input.Split(':')[0], CultureInfo.InvariantCulture);
        var y = float.Parse(input.Split(':')[1], CultureInfo.InvariantCulture);
        var z = float.Parse(input.Split(':')[2], CultureInfo.InvariantCulture);
        return new Vector3(x, y, z);
    }
}
