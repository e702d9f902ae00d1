using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The enemy ship's turn: one move from sequnceMoves, the notice cell when sequnceNotices says so,
/// then each unit in AIOrder loads the cores of its current AIPower and, if marked, uses its skill.
/// While breakTurn is above zero the ship is broken and skips its turn; BattleManager counts it
/// down at each player turn end.
/// </summary>
public class AISequence
{
    public EnemyShipController shipController;
    public Dictionary<EnemyShipUnitController, AIProcess> sequnce = new Dictionary<EnemyShipUnitController, AIProcess>();
    public MoveProcess sequnceMoves;
    public NoticeProcess sequnceNotices;
    public int breakTurn;

    public void InitMovesAndNotices(MoveProcess moveProcess, NoticeProcess noticeProcess)
    {
        sequnceMoves = moveProcess;
        sequnceNotices = noticeProcess;
    }

    /// <summary>
    /// A unit already in the sequence, e.g. one replaced in place, gets the new process.
    /// </summary>
    public void AddAISequence(EnemyShipUnitController enemyShipUnitController, AIProcess AIProcess)
    {
        sequnce[enemyShipUnitController] = AIProcess;
        ReOrder();
    }

    /// <summary>
    /// Sorts the units by AIOrder; units with the same order keep the order they were added in.
    /// </summary>
    public void ReOrder()
    {
        sequnce = sequnce.OrderBy(pair => pair.Value.AIOrder).ToDictionary(pair => pair.Key, pair => pair.Value);
    }

    public IEnumerator SequenceStartCo()
    {
        if (breakTurn > 0)
        {
            yield break;
        }

        if (sequnceMoves != null && sequnceMoves.moves != null && sequnceMoves.moves.Count > 0)
        {
            Moves move = sequnceMoves.moves[sequnceMoves.process % sequnceMoves.moves.Count];
            sequnceMoves.process++;
            if (move != Moves.Null)
            {
                shipController.OnMove(move == Moves.Up ? 1 : -1);
                yield return StaticTool.WaitForSeconds(Define.MoveInterval);
            }
        }

        if (sequnceNotices != null && sequnceNotices.notices != null && sequnceNotices.notices.Count > 0)
        {
            bool notice = sequnceNotices.notices[sequnceNotices.process % sequnceNotices.notices.Count];
            sequnceNotices.process++;
            if (notice)
            {
                shipController.shipVisual.barPanel.SetNoticeEnable();
            }
        }

        // A snapshot, since a load may replace a unit and so change the sequence.
        foreach (var pair in sequnce.ToList())
        {
            EnemyShipUnitController unit = pair.Key;
            AIProcess process = pair.Value;
            if (unit == null || shipController.isDead)
            {
                continue;
            }
            if (process.AIPowers == null || process.AIPowers.Count == 0)
            {
                continue;
            }
            AIPower aiPower = process.AIPowers[process.process % process.AIPowers.Count];
            // Counted before the callback, so a callback that undoes an inserted power can step it
            // back.
            process.process++;
            foreach (AIPowerData aiPowerData in aiPower.powerDatas)
            {
                unit.LoadEnergy(new EnergyData(aiPowerData.power, aiPowerData.powerColor));
            }
            if (aiPower.useSkill && unit.skill != null && unit.skill.Clickable())
            {
                unit.skill.Clicked();
            }
            if (aiPower.loadCallback != null)
            {
                aiPower.loadCallback();
            }
            yield return StaticTool.WaitForSeconds(Define.AIInterval);
        }
    }
}
