using UnityEngine;

/// <summary>
/// Units in a rectangle twice as wide as deep.
/// </summary>
public class Formation_Rectangle : Formation
{
    protected override Vector2 Get_Grid_Offset(int index, int count)
    {
        int rows = Mathf.CeilToInt(Mathf.Sqrt(count / 2f));
        int columns = Mathf.CeilToInt(count / (float)rows);
        return Formation_Box.Grid_Offset(index, columns, rows);
    }
}
