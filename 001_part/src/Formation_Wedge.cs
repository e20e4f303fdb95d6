using UnityEngine;

/// <summary>
/// Units in a V: the first unit at the tip in front, the others behind it, alternating left and
/// right.
/// </summary>
public class Formation_Wedge : Formation
{
    protected override Vector2 Get_Grid_Offset(int index, int count)
    {
        int rank = (index + 1) / 2;
        float side = index % 2 == 1 ? -1f : 1f;
        int ranks = count / 2;
        return new Vector2(side * rank, ranks / 2f - rank);
    }
}
