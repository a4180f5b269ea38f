using UnityEngine;


public abstract class WatchVar
{
    //: This is the base class of all watchable variables.
    //: To create your own watchable variable inherit from this class.
    //: Make sure to add appropriate #if UNITY_EDITOR / #endif's around it.

    public WatchVar(string name)
    {
        // Registration uses the name as it is at construction; setting Name later does not call
        // RegisterWatchVar again.
        _name = name;
        // Derived field initialisers run before this base constructor, so _value already holds its
        // default when the instance is registered.
        DebugConsole.RegisterWatchVar(_name, this);
    }

    /// <summary>
    /// Returns the field's current value boxed as object, so each call reflects the latest
    /// assignment to Value.
    /// </summary>
    public abstract object GetValue();

    private string _name = "Default WatchVar";
    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }
}


public class WatchFloat : WatchVar
{
    //: A watchable float. Call it like this: WatchFloat wParticles = new WatchFloat(gameobj.name)

    public WatchFloat(string name) : base(name)
    {
    }

    private float _value;
    public float Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override object GetValue()
    {
        return _value;
    }
}

public class WatchInt : WatchVar
{
    //: A watchable int. Call it like this: WatchInt wParticles = new WatchInt(gameobj.name)

    public WatchInt(string name)
        : base(name)
    {
    }

    private int _value;
    public int Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override object GetValue()
    {
        return _value;
    }
}

public class WatchBool : WatchVar
{
    //: A watchable bool. Call it like this: WatchBool wParticles = new WatchBool(gameobj.name)

    public WatchBool(string name)
        : base(name)
    {
    }

    private bool _value = false;
    public bool Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override object GetValue()
    {
        return _value;
    }
}
