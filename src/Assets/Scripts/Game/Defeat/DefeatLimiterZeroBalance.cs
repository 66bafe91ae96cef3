using UnityEngine;

// This component is used for failing level completion when Player goes out of money. 
[AddComponentMenu("RV3D/Game/DefeatLimiters/ZeroBalance")]
public class DefeatLimiterZeroBalance : DefeatLimiter
{
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (!The.ZenMode && The.Game.Money.Value < 0) {
            The.Game.EndWithDefeat(this);
        }
    }

    public override string DefeatMessage
    {
        get 
        {
            return Locale.DefeatLimiterZeroBalanceMessage;
        }
    }
}
