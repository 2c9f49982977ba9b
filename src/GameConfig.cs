/*
 * Declares an empty asset type with no fields and no code.
 */
using UnityEngine;

public class GameConfig : ScriptableObject
{
}
