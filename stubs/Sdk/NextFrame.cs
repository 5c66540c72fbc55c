// Part of the SDK stand-ins, which cannot be had here: how they answer on a later frame, as an
// answer from a service would come.
using System;
using System.Collections;
using UnityEngine;

internal static class NextFrame
{
    private class Runner : MonoBehaviour { }

    /// <summary>
    /// Runs the action on the next frame from a temporary object of the name, which then goes; the
    /// action is dropped when a scene load takes the object first.
    /// </summary>
    public static void Call(string name, Action action)
    {
        var runner = new GameObject(name).AddComponent<Runner>();
        runner.StartCoroutine(Run(runner, action));
    }

    private static IEnumerator Run(Runner runner, Action action)
    {
        yield return null;
        UnityEngine.Object.Destroy(runner.gameObject);
        action();
    }
}
