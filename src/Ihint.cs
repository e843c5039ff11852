/*
 * Base for hint behaviours: every method is an empty virtual hook, so subclasses override only the
 * steps they need.
 */
using UnityEngine;

public class Ihint:MonoBehaviour
{
    public virtual void OnInit(MonoBehaviour mgr) 
    {
    }
    public virtual void SetSprite(string bgSprite, string foreSprite, UIAtlas atlas)
    {
    }
    public virtual void OnEnter(float time=1f)
    {
    }
    public virtual void OnExit()
    {
    }
    public virtual void OnForceStop()
    {
    }
}
