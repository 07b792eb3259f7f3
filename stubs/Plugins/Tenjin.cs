// Stand-in for the Tenjin ad-tracking SDK: no network, connecting is logged.
using UnityEngine;

public class Tenjin
{
    static Tenjin _instance;

    public static Tenjin getInstance(string apiKey)
    {
        if (_instance == null) _instance = new Tenjin();
        return _instance;
    }

    public void Connect() { Debug.Log("Tenjin: connect"); }
}
