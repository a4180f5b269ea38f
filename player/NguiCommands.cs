// The player's NGUI commands: `click NAME` is what NGUI's camera does for a touch on a widget's
// collider (OnPress(true), OnPress(false), OnClick sent to the touched object), and `type NAME TEXT`
// types into a UIInput and submits it. NAME is an object's name or the end of its path (a/b/c).
// They join Program.Commands when the player's assembly loads.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class NguiCommands
{
    [ModuleInitializer]
    internal static void Register()
    {
        Program.Commands["click"] = a => { if (a.Length > 1) Click(a[1], a.Length > 2 ? int.Parse(a[2]) : 1); else Console.WriteLine("click NAME [N]"); };
        Program.Commands["type"] = a =>
        {
            if (a.Length > 1) Type(a[1], string.Join(" ", a.Skip(2)));
            else Console.WriteLine("type NAME TEXT");
        };
    }

    /// <summary>
    /// The active object of that name, or whose path ends with it (a full path first); the nth of
    /// them (1 = the first) where a list holds several of one name.
    /// </summary>
    public static GameObject Find(string name, int nth = 1)
    {
        GameObject[] active = Engine.Objects().Where(g => g.activeInHierarchy).ToArray();
        return active.Where(g => Program.PathOf(g) == name).Skip(nth - 1).FirstOrDefault()
            ?? active.Where(g => g.name == name || Program.PathOf(g).EndsWith("/" + name)).Skip(nth - 1).FirstOrDefault();
    }

    /// <summary>A touch on the object (the nth of that name): pressed in one frame, released and clicked in the next.</summary>
    public static bool Click(string name, int nth = 1)
    {
        GameObject g = (nth > 1 ? SceneButton(name, nth) : null) ?? Find(name, nth) ?? SceneButton(name, nth);
        if (g == null) { Console.WriteLine("click: no active object " + name); return false; }
        if (!Answers(g, "OnClick") && !Answers(g, "OnPress")) Console.WriteLine("click: nothing on " + Program.PathOf(g) + " answers a touch");
        g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Engine.RunFrames(1);
        if (g) g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (g) g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Engine.RunFrames(1);
        return true;
    }

    /// <summary>
    /// The scene's button for a handler: "OBJECT/Method" names the button whose UIButtonMessage sends
    /// Method (any method of OBJECT that a button message can call) to OBJECT, as the scene wires it.
    /// The scene is not here, so the button is laid the first time it is pressed.
    /// </summary>
    static GameObject SceneButton(string name, int nth = 1)
    {
        int slash = name.LastIndexOf('/');
        if (slash <= 0) return null;
        string method = name.Substring(slash + 1);
        GameObject owner = Find(name.Substring(0, slash), nth);
        if (owner == null || !Answers(owner, method, true)) return null;
        foreach (Transform child in owner.transform)
            if (child.name == method && child.GetComponent<UIButtonMessage>() != null) return child.gameObject;
        GameObject button = new GameObject(method);
        button.transform.parent = owner.transform;
        UIButtonMessage message = button.AddComponent<UIButtonMessage>();
        message.target = owner;
        message.functionName = method;
        return button;
    }

    /// <summary>Types the text into the object's UIInput (cut at its maxChars, as typing is) and submits it.</summary>
    public static bool Type(string name, string text)
    {
        GameObject g = Find(name);
        UIInput input = (g != null) ? g.GetComponents<UIInput>().FirstOrDefault() : null;
        if (input == null) { Console.WriteLine("type: no active input " + name); return false; }
        if (input.maxChars > 0 && text.Length > input.maxChars) text = text.Substring(0, input.maxChars);
        input.text = text;
        input.Submit();
        Engine.RunFrames(1);
        return true;
    }

    /// <summary>Whether a component of the object has that method; by a button: one that a button message can call (no parameter, or the button's object).</summary>
    static bool Answers(GameObject g, string method, bool byButton = false)
    {
        foreach (Component c in g.GetComponents(typeof(Component)))
            for (Type t = c.GetType(); t != null; t = t.BaseType)
                if (t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(m => m.Name == method
                    && (!byButton || m.GetParameters().Length == 0 || m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(GameObject)))))
                    return true;
        return false;
    }
}
