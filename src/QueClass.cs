/*
 * Pairs an Animator with a trigger name and a countdown, so a caller can hold a queued animation
 * cue and fire it later with PlayQue; the class itself never decrements CountDown.
 */
using UnityEngine;

public class QueClass
{

    int countDown;
    Animator anim;
    string triggerName;
    public QueClass()
    { }
    public QueClass(int delay, Animator ani, string trigger)
    {
        countDown = delay;
        anim = ani;
        triggerName = trigger;
    }

    public Animator Anim
    {
        get { return anim; }
        set { anim = value; }
    }
    public string TriggerName
    {
        get { return triggerName; }
        set { triggerName = value; }
    }
    public int CountDown
    {
        get { return countDown; }
        set { countDown = value; }
    }

    public void PlayQue()
    {
        anim.SetTrigger(triggerName);
    }
}
