using UnityEngine;

/// <summary>
/// Units spread like the pips of a die: rows that are shifted by half a spacing against each
/// other, so every unit has a free line of sight to the front.
/// </summary>
public class Formation_Dice : Formation
{
    protected override Vector2 Get_Grid_Offset(int index, int count)
    {
        int columns = Mathf.CeilToInt(Mathf.Sqrt(count));
        int rows = Mathf.CeilToInt(count / (float)columns);
        Vector2 offset = Formation_Box.Grid_Offset(index, columns, rows);
        // Odd rows move half a spacing to the side.
        return new Vector2(offset.x + ((index / columns) % 2 == 1 ? 0.5f : 0f) - 0.25f, offset.y);
    }
}
