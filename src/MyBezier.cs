/*
 * Builds a 20-point cubic Bezier path from s to e. Its two control points are offset at random
 * from the ends, so each coin path curves differently.
 */
using UnityEngine;

public class MyBezier
{
    static int numberOfPoints = 20;
    public static Vector2[] GetPath(Vector2 s, Vector2 e)
    {


        // Int Random.Range excludes its maximum, so offsets are -4..4 in x and -1..1 in y.
        Vector2 control1 = new Vector3(Random.Range(-4,5) + s.x, Random.Range(-1,2) + s.y);
        Vector2 control2 = new Vector3(Random.Range(-4, 5) + e.x, Random.Range(-1, 2) + e.y);

        Vector2[] curvedLinePointsArray = new Vector2[numberOfPoints];
        for (int i = 0; i < numberOfPoints; i++)
        {
            // t runs from 0 to 1 inclusive, so the first point is s and the last is e.
            float t = i / (numberOfPoints - 1.0f);

            // Nested (Horner) form of the cubic Bezier polynomial: at t=1 the s, control1 and
            // control2 terms cancel, leaving exactly e.
            Vector2 curvedLinePoint = (((-s + 3 * (control1 - control2) + e) * t + (3 * (s + control2) - 6 * control1)) * t + 3 * (control1 - s)) * t + s;//tinh diem
            curvedLinePointsArray[i] = curvedLinePoint;
        }

        return curvedLinePointsArray;
    }
}
