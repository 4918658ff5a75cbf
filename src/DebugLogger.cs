using UnityEngine;

public static class DebugLogger
{   

    public static void Log(object o)
    {
#if MODE_DEBUG
        Debug.Log(o);
#endif
    }

}
