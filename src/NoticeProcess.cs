using System.Collections.Generic;

/// <summary>
/// Which enemy turns raise the notice cell, one entry a turn, repeating from the start; process
/// counts the turns taken.
/// </summary>
public class NoticeProcess
{
    public List<bool> notices;
    public int process;

    public NoticeProcess(List<bool> notices, int process)
    {
        this.notices = notices;
        this.process = process;
    }
}
