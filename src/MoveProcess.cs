using System.Collections.Generic;

/// <summary>
/// The enemy ship's moves, one a turn, repeating from the start when the list runs out; process
/// counts the turns taken.
/// </summary>
public class MoveProcess
{
    public List<Moves> moves;
    public int process;

    public MoveProcess(List<Moves> moves, int process)
    {
        this.moves = moves;
        this.process = process;
    }
}
