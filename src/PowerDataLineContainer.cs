/*
 * Holds the hooks for one row y of a ship's units. There are three lists of int-returning
 * delegates and one list of boolean checks, and each Add method registers a delegate only once.
 * Multiplier hooks are summed onto 1, damaged replacements keep the smallest proposal, damage
 * replacements keep the largest, and the checks must all pass. GetLineTotalPower separately sums
 * the power of the powerable units on row y and publishes the sum through an event.
 */
using System;
using System.Collections.Generic;

public class PowerDataLineContainer
{
	private int _damageMul = 1;

	private List<Func<PowerDataLineContainer, int>> damagedMuls = new List<Func<PowerDataLineContainer, int>>();

	private List<Func<PowerDataLineContainer, int, int>> damagedReplaces = new List<Func<PowerDataLineContainer, int, int>>();

	private List<Func<PowerDataLineContainer, int, int>> damageReplaces = new List<Func<PowerDataLineContainer, int, int>>();

	public List<Func<PowerDataLineContainer, bool>> resultCaculates = new List<Func<PowerDataLineContainer, bool>>();

	public ShipController shipController;

	public int y;

	/// <summary>
	/// The value returned by GetLineTotalPower is read from this field after the event fires, not
	/// from a local sum.
	/// </summary>
	private DynamicValue<int> totalLine = new DynamicValue<int>(0);

	public int damageMul
	{
		get
		{
			return _damageMul;
		}
		set
		{
			if (_damageMul != value)
			{
				_damageMul = value;
			}
		}
	}

	public PowerDataLineContainer(ShipController shipController, int y)
	{
		this.shipController = shipController;
		this.y = y;
	}

	public PowerDataLineContainer()
	{
	}

	~PowerDataLineContainer()
	{
	}

	public List<Func<PowerDataLineContainer, int>> GetDamagedMuls()
	{
		return damagedMuls;
	}

	public void AddDamagedMuls(Func<PowerDataLineContainer, int> func)
	{
		// Contains compares delegates by equality, so the same method on the same target is
		// registered only once.
		if (!damagedMuls.Contains(func))
		{
			damagedMuls.Add(func);
		}
	}

	public void RemoveDamagedMuls(Func<PowerDataLineContainer, int> func)
	{
		damagedMuls.Remove(func);
	}

	public int GetDamagedMulsTotal()
	{
		// The sum starts at 1 and each hook's result is added, so no hooks give 1 and hooks
		// returning 2 and 3 give 6.
		int num = 1;
		for (int i = 0; i < damagedMuls.Count; i++)
		{
			num += damagedMuls[i](this);
		}
		return num;
	}

	public List<Func<PowerDataLineContainer, int, int>> GetDamagedReplaces()
	{
		return damagedReplaces;
	}

	public void AddDamagedReplaces(Func<PowerDataLineContainer, int, int> func)
	{
		if (!damagedReplaces.Contains(func))
		{
			damagedReplaces.Add(func);
		}
	}

	public void RemoveDamagedReplaces(Func<PowerDataLineContainer, int, int> func)
	{
		damagedReplaces.Remove(func);
	}

	public int GetDamagedTotal(int total)
	{
		// With no hooks the input total is returned unchanged. Otherwise the smallest proposal
		// wins, so proposals 8 and 5 for a total of 10 give 5.
		int result = total;
		for (int i = 0; i < damagedReplaces.Count; i++)
		{
			if (i == 0)
			{
				result = damagedReplaces[i](this, total);
			}
			else
			{
				int num = damagedReplaces[i](this, total);
				if (num < result)
				{
					result = num;
				}
			}
		}
		return result;
	}

	public List<Func<PowerDataLineContainer, int, int>> GetDamageReplaces()
	{
		return damageReplaces;
	}

	public void AddDamageReplaces(Func<PowerDataLineContainer, int, int> func)
	{
		if (!damageReplaces.Contains(func))
		{
			damageReplaces.Add(func);
		}
	}

	public void RemoveDamageReplaces(Func<PowerDataLineContainer, int, int> func)
	{
		damageReplaces.Remove(func);
	}

	public int GetDamageTotal(int total)
	{
		// Unlike GetDamagedTotal, an empty list gives 0 rather than the input total. Otherwise the
		// largest proposal wins, so 4 and 7 give 7.
		int result = 0;
		for (int i = 0; i < damageReplaces.Count; i++)
		{
			if (i == 0)
			{
				result = damageReplaces[i](this, total);
			}
			else
			{
				int num = damageReplaces[i](this, total);
				if (num > result)
				{
					result = num;
				}
			}
		}
		return result;
	}

	public int GetLineTotalPower()
	{
		totalLine.Value = 0;
		foreach (ShipUnitController item in shipController.FindShipUnitControllerByLine(y))
		{
			// Null entries and units that are not powerable add nothing to the sum.
			if (item != null && item.powerable)
			{
				totalLine.Value += item.powerDataContainer.TotalPower();
			}
		}
		Singleton<EventCenter>.Instance().EventTrigger(EventName.getLineTotalPower, totalLine, shipController, y);
		return totalLine.Value;
	}

	public void AddCaculateResult(Func<PowerDataLineContainer, bool> func)
	{
		if (!resultCaculates.Contains(func))
		{
			resultCaculates.Add(func);
		}
	}

	public void RemoveCaculateResult(Func<PowerDataLineContainer, bool> func)
	{
		resultCaculates.Remove(func);
	}

	public bool GetCaculateResult()
	{
		// With no checks the result is true. Otherwise the loop stops at the first check that
		// fails, so later checks are not run.
		if (resultCaculates.Count == 0)
		{
			return true;
		}
		for (int i = 0; i < resultCaculates.Count; i++)
		{
			if (!resultCaculates[i](this))
			{
				return false;
			}
		}
		return true;
	}
}
