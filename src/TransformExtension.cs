/*
 * Extension methods that change single components of a Transform's world position, local position,
 * local scale or rotation while keeping the others. Position, localPosition and localScale return
 * Vector3 struct copies, so each method reads the vector, edits the copy and assigns the whole
 * vector back; setting transform.position.x directly would not compile. Overloads taking a Vector3
 * use only the components they set and ignore the rest.
 */
using UnityEngine;

public static class TransformExtension
{
    public static void positionX(this Transform transform, float x)
    {
        Vector3 vc = transform.position;
        vc.x = x;
        transform.position = vc;
    }

    /// <summary>
    /// Adds to x instead of replacing it: with world x = 2, addPositionX(3) leaves x = 5.
    /// </summary>
    public static void addPositionX(this Transform transform, float x)
    {
        Vector3 vc = transform.position;
        vc.x += x;
        transform.position = vc;
    }

    public static void localPositionX(this Transform transform, float x)
    {
        Vector3 vc = transform.localPosition;
        vc.x = x;
        transform.localPosition = vc;
    }

    public static void addLocalPositionX(this Transform transform, float x)
    {
        Vector3 vc = transform.localPosition;
        vc.x += x;
        transform.localPosition = vc;
    }

    public static void positionY(this Transform transform, float y)
    {
        Vector3 vc = transform.position;
        vc.y = y;
        transform.position = vc;
    }

    public static void addPositionY(this Transform transform, float y)
    {
        Vector3 vc = transform.position;
        vc.y += y;
        transform.position = vc;
    }

	public static void localPositionY(this Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}

	public static void addLocalPositionY(this Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y += y;
		transform.localPosition = position;
	}

	public static void localLerpMoveY(this Transform transform, float y)
	{
		// The Vector3 is converted to a Vector2 here and back on assignment, so this call also
		// sets the local z to 0.
		Vector2 temp = transform.localPosition;
		// Each frame moves y by 10 × deltaTime of the remaining distance. At 60 fps that is about
		// one sixth, so from y = 0 toward 6 the first frame reaches about 1. Lerp clamps the
		// fraction to 1, so a frame longer than 0.1 s jumps straight to the target y.
		temp.y = Mathf.Lerp(temp.y, y, 10f * Time.deltaTime);
		transform.localPosition = temp;
	}

	public static void localPositionZ(this Transform transform, float z)
	{
		Vector3 vc = transform.localPosition;
		vc.z = z;
		transform.localPosition = vc;
	}

	public static void addLocalPositionZ(this Transform transform, float z)
	{
		Vector3 vc = transform.localPosition;
		vc.z += z;
		transform.localPosition = vc;
	}

    public static void positionXY(this Transform transform, float x, float y)
    {
        Vector3 vc = transform.position;
        vc.x = x;
        vc.y = y;
        transform.position = vc;
    }

    public static void positionXY(this Transform transform, Vector3 vc)
    {
        transform.positionXY(vc.x, vc.y);
    }

    public static void addPositionXY(this Transform transform, float x, float y)
    {
        Vector3 vc = transform.position;
        vc.x += x;
        vc.y += y;
        transform.position = vc;
    }
    
    public static void addPositionXY(this Transform transform, Vector3 vc)
    {
        transform.addPositionXY(vc.x, vc.y);
    }

    public static void localPositionXY(this Transform transform, float x, float y)
    {
        Vector3 vc = transform.localPosition;
        vc.x = x;
        vc.y = y;
        transform.localPosition = vc;
    }

    public static void localPositionXY(this Transform transform, Vector3 vc)
    {
        transform.localPositionXY(vc.x, vc.y);
    }

    public static void addLocalPositionXY(this Transform transform, float x, float y)
    {
        Vector3 vc = transform.localPosition;
        vc.x += x;
        vc.y += y;
        transform.localPosition = vc;
    }

    public static void addLocalPositionXY(this Transform transform, Vector3 vc)
    {
        transform.addLocalPositionXY(vc.x, vc.y);
    }

    public static void positionXYZ(this Transform transform, float x, float y, float z)
    {
        Vector3 vc = transform.position;
        vc.x = x;
        vc.y = y;
        vc.z = z;
        transform.position = vc;
    }

    /// <summary>
    /// Sets all three world coordinates, the same result as assigning vc to position.
    /// </summary>
    public static void positionX_YZ(this Transform transform, Vector3 vc)
    {
        transform.positionXYZ(vc.x, vc.y, vc.z);
    }

    public static void localPositionXYZ(this Transform transform, float x, float y, float z)
    {
        Vector3 vc = transform.localPosition;
        vc.x = x;
        vc.y = y;
        vc.z = z;
        transform.localPosition = vc;
    }

    public static void turnRotateX(this Transform transform, bool turn)
    {
        // Only x is forced to 180, while y and z keep their angles.
        if (turn == true)
        {
            Vector3 rot = transform.eulerAngles;
            rot.x = 180.0f;
            transform.eulerAngles = rot;
        }
        else
        {
            // Resets the whole rotation, including any y or z rotation, not just x.
            transform.rotation = Quaternion.identity;
        }
    }

    public static void turnRotateY(this Transform transform, bool turn)
    {
        if (turn == true)
        {
            Vector3 rot = transform.eulerAngles;
            rot.y = 180.0f;
            transform.eulerAngles = rot;
        }
        else
        {
            // As in turnRotateX, false clears every axis, not just y.
            transform.rotation = Quaternion.identity;
        }
    }

    public static void setDirectionX(this Transform transform, bool reverse)
    {
        Vector3 scale = transform.localScale;
        // The sign of x comes only from reverse and the size is kept. With scale.x = -2, reverse
        // false gives 2 and reverse true gives -2.
        scale.x = Mathf.Abs(scale.x);
        if (reverse)
            scale.x = -scale.x;
        transform.localScale = scale;
    }

    public static void setDirectionY(this Transform transform, bool reverse)
    {
        Vector3 scale = transform.localScale;
        scale.y = Mathf.Abs(scale.y);
        if (reverse)
            scale.y = -scale.y;
        transform.localScale = scale;
    }

    public static void setScaleKeepDirectionX(this Transform transform, float scale)
    {
        Vector3 scal = transform.localScale;
        // Zero counts as facing negative here. With x = -1 and scale 3, x becomes -3 and y becomes
        // 3, while z is unchanged.
        if (scal.x > 0)
            scal.x = scale;
        else
            scal.x = -scale;

        scal.y = Mathf.Abs(scale);
        transform.localScale = scal;
    }

    public static void setScaleX(this Transform transform, float scale)
    {
        Vector3 scal = transform.localScale;
        scal.x = scale;
        transform.localScale = scal;
    }

    public static void setScaleY(this Transform transform, float scale)
    {
        Vector3 scal = transform.localScale;
        scal.y = scale;
        transform.localScale = scal;
    }

    public static void setScaleZ(this Transform transform, float scale)
    {
        Vector3 scal = transform.localScale;
        scal.z = scale;
        transform.localScale = scal;
    }

    public static void setScaleXY(this Transform transform, float scale)
    {
        Vector3 scal = transform.localScale;
        scal.x = scale;
        scal.y = scale;
        transform.localScale = scal;
    }

    public static void setScaleXYZ(this Transform transform, float scale)
    {
        Vector3 scal = transform.localScale;
        scal.x = scale;
        scal.y = scale;
        scal.z = scale;
        transform.localScale = scal;
    }

    /// <summary>
    /// Changes x and y by the same amount and leaves z alone. A negative axis moves toward zero, so
    /// x = -1 with 0.5 becomes -0.5.
    /// </summary>
    public static void ScaleUP(this Transform transform, float scale)
    {
        Vector3 scal = transform.localScale;
        scal.x += scale;
        scal.y += scale;
        transform.localScale = scal;
    }

    public static void ScaleDown(this Transform transform, float scale)
    {
        Vector3 scal = transform.localScale;
        // Subtracting past zero flips the sign of the axis, which mirrors the object.
        scal.x -= scale;
        scal.y -= scale;
        transform.localScale = scal;
    }
}
