/*
 * Watches a group of named ISwitchable objects and calls a completion handler each time the group
 * crosses between every switch matching targetValue and not. The owner must call Update to
 * re-evaluate; the constructor calls it once, so a group that is already satisfied fires during
 * construction.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//a greenlight can be a button too!
public class MultiSwitch
{
    public List<ISwitchable> switches = new List<ISwitchable>();
    private Action completionHandler;
    public bool targetValue;
    public bool isActive;
    public MultiSwitch(LevelBuilder level, bool targetValue, Action completionHandler, string[] switchNames)
    {
        this.targetValue = targetValue;
        this.completionHandler = completionHandler;
        // Unresolved names are skipped silently; resolved objects without an ISwitchable component
        // are skipped with a warning.
        foreach(string name in switchNames)
        {
            var obj = level.GetNamedObject(name, true);
            if (obj != null)
            {
                var switchObj = obj.GetComponent(typeof(ISwitchable)) as ISwitchable;
                if (switchObj != null)
                {
                    switches.Add(switchObj);
                }
                else
                {
                    Debug.LogWarning(name + " has no switchable component");
                }
            }
        }
        Update();
    }

    void Activate(bool active)
    {
        isActive = active;
        if (completionHandler != null)
            completionHandler();
    }

    public void Update()
    {
        int numMatching = 0;
        foreach(var switchObj in switches)
        {
            if(switchObj.IsActive == targetValue)
            {
                numMatching++;
            }
        }
        bool lastState = isActive;
        // An empty list is never active, because at least one match is required.
        isActive = numMatching == switches.Count && numMatching > 0;
        // The handler fires on both the rising and the falling edge and receives no argument, so
        // it must read isActive.
        if(isActive && !lastState)
        {
            Activate(true);
        }
        else if(!isActive && lastState)
        {
            Activate(false);
        }
    }
}
