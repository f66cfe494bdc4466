/*
 * Tracks money in two parts: Earned, held in memory for the current run, and Saved, kept through
 * Prefs under money_saved. Save moves Earned into Saved, while Loose drops it. With 50 saved and
 * 20 earned, Save leaves 70 saved and 0 earned.
 */
using Mitato;

public static class MoneyManager
{
	[System.NonSerialized]
	public static int Earned = 0;

	public static int Saved
	{
		get
		{
			return Prefs.Get("money_saved", 0);
		}
		set
		{
			Prefs.Set("money_saved", value);
		}
	}

	public static int Total
	{
		get
		{
			return Saved + Earned;
		}
	}

	public static void Start()
	{
		Earned = 0;
	}

	public static void Pickup(int amount)
	{
		Earned = Earned + amount;
	}

	public static void Save()
	{
		Saved = Saved + Earned;
		Earned = 0;
	}

	public static void Loose()
	{
		Earned = 0;
	}

	public static void Spend(int ammount)
	{
		Saved = Saved - ammount;
	}

	public static void Steal(int ammount)
	{
		Saved = Saved + ammount;
	}
}
