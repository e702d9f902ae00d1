/*
 * Plain data holders: two classes count how often something was selected versus not selected, and
 * PlayerEventActionSelectRate keeps a list of option IDs.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerUnitActionSelectRate
{
    public int selectTimes;
    public int notSelectTimes;

    public PlayerUnitActionSelectRate()
    {

    }

}

public class PlayerTreasureActionSelectRate
{
    public int selectTimes;
    public int notSelectTimes;

    public PlayerTreasureActionSelectRate()
    {

    }
}

public class PlayerEventActionSelectRate
{
    //Ids
    public List<int> options = new List<int>();

    public PlayerEventActionSelectRate()
    {
    }
}
