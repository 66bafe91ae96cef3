/*
 * Splits the level's running time into equal slices and plays one animation clip per slice,
 * starting a clip only when the slice changes.
 */
using UnityEngine;

public class StadiumLevel : MonoBehaviour
{
    public int animationsCount;

    private int currentAnimationIndex = -1;

    void FixedUpdate()
    {
        if (animationsCount > 0)
        {
            // With 4 animations, time 30 of length 60 gives slice 2, which plays "Clip1"; slice 0
            // plays "Wait".
            var animationIndex = Mathf.FloorToInt(animationsCount * The.Game.LevelTime / The.Game.Config.levelLength);
            if (animationIndex != currentAnimationIndex)
            {
                currentAnimationIndex = animationIndex;
                var clipName = "Wait";
                if (animationIndex > 0)
                {
                    clipName = "Clip" + (animationIndex - 1);
                }
                try
                {
                    animation.clip = animation[clipName].clip;
                    animation.Play();
                }
                catch { }
            }
        }
    }
}
