/*
 * Records which of five objectives are done, indexed by the OBJECTIVE enum value. The array exists
 * only after Start runs.
 */
using UnityEngine;

public class ObjectiveManager : Singleton<ObjectiveManager>
{
    private bool[] objectives;

    // Use this for initialization
    void Start()
    {
        objectives = new bool[5];
    }

    public void SetObjectiveDone(OBJECTIVE obj)
    {
        objectives[(int)obj] = true;
    }

    public bool GetObjective(int i)
    {
        return objectives[i];
    }
}
