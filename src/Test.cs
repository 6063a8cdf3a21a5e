using UnityEngine;

/// <summary>
/// Empty behaviour with no effect.
/// </summary>
public class Test : MonoBehaviour
{
    public Test()
    {

    }

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }
}
