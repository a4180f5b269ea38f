/*
 * Declares an empty class GlobalValue with no members or behaviour.
 */
using UnityEngine;

public class GlobalValue
{
};
