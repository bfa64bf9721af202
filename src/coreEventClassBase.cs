using System.Reflection;

/// <summary>
/// Runs an event given by name: the public int method of that name on this object is called by
/// reflection, so the node graph and the scenarios can name their handlers as text.
/// </summary>
public class coreEventClassBase
{
    public enum EventType
    {
        Init,
        Pre,
        Post,
        Scene,
        End,
        Select,
    }

    /// <summary>
    /// arg carries the context of the event for a derived class to keep; option goes to the
    /// method as its parameters.
    /// </summary>
    public virtual int callFunction(string name, object[] arg, object[] option)
    {
        return execFunction(name, option);
    }

    /// <summary>
    /// Without options, for handlers that take no parameters.
    /// </summary>
    public int callFunction(string name, object[] arg)
    {
        return callFunction(name, arg, null);
    }

    /// <summary>
    /// An empty name means no handler and returns 0.
    /// </summary>
    protected int execFunction(string name, object[] option)
    {
        if (string.IsNullOrEmpty(name))
        {
            return 0;
        }
        MethodInfo method = GetType().GetMethod(name);
        return (int)method.Invoke(this, option);
    }
}
