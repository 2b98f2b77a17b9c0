/*
 * Extension shortcuts that replace the whole constraints mask of a Rigidbody2D with one preset, so
 * each call discards any constraints set before it.
 */
using UnityEngine;

public static class Rigibody2DExtension
{
    public static void Constraints_X(this Rigidbody2D rigidbody)
    {
        // The bitwise complement sets every flag except FreezePositionX, so X stays free while Y
        // and rotation are frozen; ConstraintsX does the reverse and freezes only X.
        rigidbody.constraints = ~RigidbodyConstraints2D.FreezePositionX;
    }
    public static void ConstraintsX(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX;
    }

    public static void Constraints_Y(this Rigidbody2D rigidbody)
    {
        // Likewise leaves only Y free and freezes X and rotation.
        rigidbody.constraints = ~RigidbodyConstraints2D.FreezePositionY;
    }
    public static void ConstraintsY(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionY;
    }

    public static void Constraints_XY(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.FreezePosition;
    }

    public static void Constraints_Rotation(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }
    public static void Constraints_All(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
    }
    public static void Constraints_NoAll(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.None;
    }


}
