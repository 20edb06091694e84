/*
 * Environment asset type, with no fields of its own.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnvirnomentSO", menuName = "ScriptableObject/EnvirnomentSO", order = 1)]
public class EnvirnomentSO : ScriptableObject
{
}
