using System.Collections.Generic;

/// <summary>
/// One enemy unit's place in the AI sequence: its powers, taken in turn (process counts the turns
/// it has loaded), and its AIOrder among the ship's units, lowest first.
/// </summary>
public class AIProcess
{
    public List<AIPower> AIPowers;
    public int AIOrder;
    public bool loadPreview;
    public int process;

    /// <summary>
    /// The list is copied, so inserting or replacing powers in battle leaves the ship asset as it
    /// was.
    /// </summary>
    public AIProcess(List<AIPower> AIPowers, int AIOrder, bool loadPreview)
    {
        if (AIPowers != null)
        {
            this.AIPowers = new List<AIPower>(AIPowers);
        }
        this.AIOrder = AIOrder;
        this.loadPreview = loadPreview;
    }
}
