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


/// <summary>
/// The on-screen debug console of the editor: messages with their colour and the registered
/// watch variables. Nothing is drawn here; each message also goes to Debug.Log.
/// </summary>
public class DebugConsole : MonoBehaviour
{
    static DebugConsole s_Instance = null;
    public static DebugConsole Instance
    {
        get
        {
            if (null == s_Instance)
            {
                s_Instance = FindObjectOfType(typeof(DebugConsole)) as DebugConsole;
                if (null == s_Instance)
                {
                    Debug.Log("Fail to get DebugConsole Instance");
                }
            }
            return s_Instance;
        }
    }

    public class Message
    {
        public string m_sText;
        public Color m_Color;
    }

    // Watch variables register in their constructors, which may run before any console exists,
    // so the table is static.
    static System.Collections.Generic.Dictionary<string, WatchVar> s_WatchVars = new System.Collections.Generic.Dictionary<string, WatchVar>();

    public System.Collections.Generic.List<Message> m_MessageList = new System.Collections.Generic.List<Message>();
    public int m_nMaxMessages = 30;

    public static void RegisterWatchVar(string name, WatchVar watchVar)
    {
        // A second variable of the same name takes the place of the first.
        s_WatchVars[name] = watchVar;
    }

    public void LogMessage(string text)
    {
        LogMessage(text, Color.white);
    }

    /// <summary>
    /// Keeps the last m_nMaxMessages messages; the oldest goes first.
    /// </summary>
    public void LogMessage(string text, Color color)
    {
        Message message = new Message();
        message.m_sText = text;
        message.m_Color = color;
        m_MessageList.Add(message);

        while (m_MessageList.Count > m_nMaxMessages)
            m_MessageList.RemoveAt(0);

        Debug.Log("[DebugConsole] " + text);
    }

    public void ClearLog()
    {
        m_MessageList.Clear();
    }
}
