/// <summary>
/// Names the two teams, BLUE and RED, plus NONE.
/// </summary>
public enum ColorTeam
{
    BLUE,
    RED,
    NONE
}
