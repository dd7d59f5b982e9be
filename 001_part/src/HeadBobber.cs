/*
 * Two small serializable enums: a list direction and a horizontal/vertical axis.
 */
using System;
using UnityEngine;

[Serializable]
public enum listDirection
{
    Up,
    Down,
}

[Serializable]
public enum directions{
    horizontal,
    vertical,
}
