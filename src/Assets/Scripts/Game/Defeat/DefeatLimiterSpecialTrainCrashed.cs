using UnityEngine;

/* Limiter checks if player was sending special (advanced in this case) train somewhere but train 
   crashed somewhere.
*/
[AddComponentMenu("RV3D/Game/DefeatLimiters/SpecialTrainCrashed")]
public class DefeatLimiterSpecialTrainCrashed : DefeatLimiter
{
    protected override void Start()
    {
        base.Start();

        The.Game.TrainCrashed += train => {
            if (train.SpecialTrainId != 0) {
                The.Game.EndWithDefeat(this);
            }
        };
    }

    public override string DefeatMessage
    {
        get 
        { 
            return Locale.DefeatLimiterSpecialTrainCrashedMessage;
        }
    }
}
