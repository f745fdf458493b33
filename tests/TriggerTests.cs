using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level triggers: the host sends OnTriggerEnter or OnTriggerStay with the player's collider, as the
/// physics would when the player walks in or stays.
/// </summary>
public class TriggerTests : SceneTest
{
    // Each trigger class, the states it gives its ObjTrigger fields in their order, and whether it
    // destroys itself.
    private static readonly (Type type, bool[] states, bool destroys)[] enterTriggers =
    {
        (typeof(NewTrigger), new[] { true, true }, true),
        (typeof(NewTriggerObjective3), new[] { true, true }, true),
        (typeof(New2TriggerSoldier), new[] { false, true }, true),
        (typeof(NewTriggerKeyOBJ), new[] { true }, true),
        (typeof(NewTriggerEnd), new[] { false }, true),
        (typeof(NewTrigger3), new[] { true, true, true }, false),
        (typeof(NewTriggerEndSound), new[] { false }, false),
    };

    private static readonly (Type type, bool[] states, bool destroys)[] useTriggers =
    {
        (typeof(NewTrigger2), new[] { true, true }, true),
        (typeof(NewTrigger2a), new[] { true, false }, false),
        (typeof(NewTriggerExp), new[] { false, true, true, true, true }, false),
        (typeof(NewTriggerFinal), new[] { false, true, true }, false),
        (typeof(NewTriggerKey), new[] { false }, false),
        (typeof(NewTriggerKey1), new[] { true, true }, false),
        (typeof(NewTriggerSoldier), new[] { false, true }, false),
    };

    private readonly Collider player = new GameObject("Player").AddComponent<Collider>();

    /// <summary>
    /// A trigger whose ObjTrigger fields hold objects in the state opposite to the one it gives them.
    /// </summary>
    private static GameObject[] Trigger(Type type, bool[] states)
    {
        var trigger = new GameObject(type.Name).AddComponent(type);
        var fields = type.GetFields();
        var targets = new GameObject[fields.Length];
        for (int i = 0; i < fields.Length; i++)
        {
            targets[i] = new GameObject(type.Name + " target " + i);
            targets[i].SetActive(!states[i]);
            fields[i].SetValue(trigger, targets[i]);
        }
        return targets;
    }

    /// <summary>
    /// The message, sent to the trigger of that type that the scene holds, if any.
    /// </summary>
    private void Send(Type type, string message)
    {
        var trigger = (Component)GameObject.FindObjectOfType(type);
        if (trigger)
            trigger.SendMessage(message, player);
    }

    private static bool[] States(GameObject[] targets)
    {
        return targets.Select(t => t.activeSelf).ToArray();
    }

    /// <summary>
    /// Each trigger, sent the message once, sets exactly its objects, and is gone if it destroys itself.
    /// </summary>
    private void AssertEachSetsItsObjects((Type type, bool[] states, bool destroys)[] triggers, string message)
    {
        foreach (var (type, states, destroys) in triggers)
        {
            var targets = Trigger(type, states);
            Send(type, message);
            Assert.Equal(states, States(targets));
            Assert.Equal(destroys, GameObject.FindObjectOfType(type) == null);
        }
    }

    [Fact]
    public void EnterTriggersSetTheirObjects()
    {
        AssertEachSetsItsObjects(enterTriggers, "OnTriggerEnter");
    }

    [Fact]
    public void SecondEntryActsOnlyOnTriggersThatStay()
    {
        foreach (var (type, states, destroys) in enterTriggers)
        {
            var targets = Trigger(type, states);
            Send(type, "OnTriggerEnter");
            foreach (var target in targets)
                target.SetActive(!target.activeSelf);
            Send(type, "OnTriggerEnter");
            Assert.Equal(destroys ? states.Select(s => !s) : states, States(targets));
        }
    }

    [Fact]
    public void UseTriggersSetTheirObjectsWhileUseIsHeld()
    {
        Host.Hold("Use");
        AssertEachSetsItsObjects(useTriggers, "OnTriggerStay");
    }

    [Fact]
    public void UseTriggersDoNothingWithoutUse()
    {
        foreach (var (type, states, _) in useTriggers)
        {
            var targets = Trigger(type, states);
            Send(type, "OnTriggerStay");
            Assert.Equal(states.Select(s => !s), States(targets));
        }
    }
}
