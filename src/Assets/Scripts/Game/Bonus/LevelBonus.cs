/*
 * Each objective registers itself with the game on Awake, and at Start subscribes to the game
 * event that concerns its kind. For money earned, money spent and painted rails it instead polls
 * the game's totals every fixed step. Every change goes through Count or Fail, which record the
 * state and refresh the objective's toolbar entry, found by its index in the game's list of
 * objectives. UpdateRequired is a static flag raised on each refresh for other code to read.
 */
using UnityEngine;

// A level objective, placed in the level. "At least" objectives are achieved the moment their count reaches
// the value; "do not" objectives fail the moment they are broken and are achieved if they never were.
[AddComponentMenu("RV3D/Game/LevelBonus")]
public class LevelBonus : MonoBehaviour
{
	public enum Kind
	{
		AdvancedTrains,
		CollectMoney,
		DestroyObjects,
		DoNotDestroyObjects,
		NoCrashes,
		NoRailsRemoving,
		NoTrainControl,
		NoWrongCities,
		RailsPainted,
		SpendMoney
	}

	public Kind kind;
	public int value;

	public static bool UpdateRequired { get; set; }

	private float _count;
	private bool _failed;
	private bool _announced;

	public string Name
	{
		get { return kind.ToString(); }
	}

	public Sprite Icon
	{
		// Reads by reflection a UIRoot field named after the kind with a lower-case first letter
		// plus "Sprite"; NoCrashes reads noCrashesSprite.
		get { return (Sprite)typeof(UIRoot).GetField(char.ToLower(Name[0]) + Name.Substring(1) + "Sprite").GetValue(UIRoot.instance); }
	}

	public string BriefingMessage
	{
		get
		{
			if (kind == Kind.AdvancedTrains && value == 1)
			{
				return Locale.LevelBonusAdvancedTrain;
			}
			bool money = kind == Kind.CollectMoney || kind == Kind.SpendMoney || kind == Kind.DestroyObjects || kind == Kind.DoNotDestroyObjects;
			// Reads a Locale property named "LevelBonus" plus the kind, such as
			// LevelBonusSpendMoney, and fills it with the value, formatted as money for the four
			// money kinds.
			string format = (string)typeof(Locale).GetProperty("LevelBonus" + Name).GetValue(null, null);
			return string.Format(format, money ? Money.Prepare(value) : value.ToString());
		}
	}

	// Objectives with an amount show their progress.
	public bool PercentageValue
	{
		get { return !IsLimit || kind == Kind.DoNotDestroyObjects; }
	}

	public float PassedPart
	{
		get { return _count; }
	}

	public float TotalPart
	{
		get { return value; }
	}

	public bool Passed
	{
		get { return IsLimit ? !_failed : _count >= value; }
	}

	private bool IsLimit
	{
		// Relies on the enum order: DoNotDestroyObjects through NoWrongCities, five kinds, are the
		// limits.
		get { return kind >= Kind.DoNotDestroyObjects && kind <= Kind.NoWrongCities; }
	}

	void Awake()
	{
		The.Game.LevelBonuses.Add(this);
	}

	void Start()
	{
		switch (kind)
		{
			case Kind.AdvancedTrains:
				// Count ignores an unchanged value, so a train that isn't advanced changes
				// nothing.
				The.Game.TrainDeparted += train => Count(train.AdvancedTrain ? _count + 1 : _count);
				break;
			case Kind.DestroyObjects:
			case Kind.DoNotDestroyObjects:
				The.Game.ObjectsDestroyed += price => Count(_count + price);
				break;
			case Kind.NoCrashes:
				The.Game.TrainCrashed += train => Fail();
				break;
			case Kind.NoRailsRemoving:
				The.Game.RailRemoved += Fail;
				break;
			case Kind.NoTrainControl:
				The.Game.TrainStopeed += Fail;
				break;
			case Kind.NoWrongCities:
				The.Game.TrainArrivedWrongCity += Fail;
				break;
		}
		UpdateProgress();
	}

	void FixedUpdate()
	{
		if (kind == Kind.CollectMoney)
		{
			Count(The.Game.Earned);
		}
		else if (kind == Kind.SpendMoney)
		{
			Count(The.Game.Money.Spent);
		}
		else if (kind == Kind.RailsPainted)
		{
			Count(The.Game.PaintedRails);
		}
	}

	private void Count(float count)
	{
		if (count == _count)
		{
			return;
		}
		_count = count;
		if (kind == Kind.DoNotDestroyObjects && _count > value)
		{
			Fail();
		}
		UpdateProgress();
	}

	private void Fail()
	{
		_failed = true;
		UpdateProgress();
	}

	// The objective's entry at the side of the toolbar: its progress, and the news the moment it is decided.
	private void UpdateProgress()
	{
		UpdateRequired = true;
		SideScreenBonusInfo info = UIRoot.instance.toolbar.bonusInfos[The.Game.LevelBonuses.IndexOf(this)];
		bool decided = _failed || (!IsLimit && Passed);
		Sprite[] steps = UIRoot.instance.progressSprites;
		if (decided)
		{
			info.progress.sprite = _failed ? UIRoot.instance.progressFailedSprite : UIRoot.instance.progressPassedSprite;
		}
		else if (steps.Length > 0)
		{
			// With four steps and value 10, a count of 6 gives floor(0.6 * 4), step 2. The clamp
			// keeps counts at or over the value on the last step, and Max avoids dividing by a
			// value of 0.
			info.progress.sprite = steps[Mathf.Clamp(Mathf.FloorToInt(_count / Mathf.Max(1, value) * steps.Length), 0, steps.Length - 1)];
		}
		// Fail can be called again, but _announced lets the animation play once.
		if (decided && !_announced)
		{
			_announced = true;
			info.PlayAnimation(_failed);
		}
	}
}
