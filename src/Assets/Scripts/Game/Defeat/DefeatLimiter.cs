/*
 * Base for defeat conditions. Start registers each limiter with the game, so subclasses overriding
 * Start must call it; defaults allow a win and give an empty message.
 */
using UnityEngine;

[AddComponentMenu("")]
public abstract class DefeatLimiter : MonoBehaviour
{
    protected virtual void Start()
    {
        The.Game.DefeatLimiters.Add(this);
    }

    protected virtual void FixedUpdate()
    {

    }

    public virtual bool AllowWin
    {
        get
        { 
            return true;
        }
    }

    public virtual string DefeatMessage
    {
        get 
        { 
            return string.Empty;
        }
    }
}
