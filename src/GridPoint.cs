/*
 * Plain integer X/Y pair; Zero returns a new (0, 0) on each access.
 */
using UnityEngine;

public struct GridPoint
{
    public int X;

    public int Y;

    public GridPoint(int x, int y)
    {
        X = x;
        Y = y;
    }

    public static GridPoint Zero => new GridPoint(0, 0);
}
