/*
 * Sets the shared chooseUnitAll flag at process init.
 */
using UnityEngine;

public class TA_ChoiceKing : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Define.defineValue.chooseUnitAll = true;
    }
}
