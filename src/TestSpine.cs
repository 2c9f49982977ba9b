/*
 * Declares three public string constants: "normal", "hit" and "normal-hit". Its Start and Update
 * change no state.
 */
using UnityEngine;

public class TestSpine : MonoBehaviour
{
    public const string STATE_NORMAL = "normal";
    public const string STATE_HIT = "hit";
    public const string STATE_NORMAL_HIT = "normal-hit";

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
        }
    }
}
