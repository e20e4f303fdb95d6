using UnityEngine;

/// <summary>
/// Units in a square: as many columns as rows, filled front row first.
/// </summary>
public class Formation_Box : Formation
{
    protected override Vector2 Get_Grid_Offset(int index, int count)
    {
        int columns = Mathf.CeilToInt(Mathf.Sqrt(count));
        return Grid_Offset(index, columns, Mathf.CeilToInt(count / (float)columns));
    }

    /// <summary>
    /// Grid point index of a grid with the given columns and rows, centred on the formation.
    /// </summary>
    public static Vector2 Grid_Offset(int index, int columns, int rows)
    {
        int column = index % columns;
        int row = index / columns;
        return new Vector2(column - (columns - 1) / 2f, (rows - 1) / 2f - row);
    }
}
