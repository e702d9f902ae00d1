/*
 * Serializable holder that pairs one or more yell strings with a routine turn, a yell turn, an
 * ignoreBreak flag and a process counter. The single-string constructor wraps its text in a
 * one-element array.
 */
using System;
using UnityEngine;
using Febucci.UI;

[Serializable]
public class YellByRoutine
{
	//Routine
    public string[] yells;
    public int routineTurn;
    public int yellTurn;

    public bool ignoreBreak = false;

    //process
    public int process;

    public YellByRoutine(string[] yells, int routineTurn, int yellTurn, bool ignoreBreak = false){
        this.yells = yells;
        this.routineTurn = routineTurn;
        this.yellTurn = yellTurn;
        this.ignoreBreak = ignoreBreak;
    }

    public YellByRoutine(string yell, int routineTurn, int yellTurn, bool ignoreBreak = false){
        this.yells = new string[]{yell};
        this.routineTurn = routineTurn;
        this.yellTurn = yellTurn;
        this.ignoreBreak = ignoreBreak;
    }


}
