/*
 * Two identical serializable enums listing nine screen anchor positions plus an unanchored option,
 * in matching order, so their values correspond.
 */
using System;

[Serializable]
public enum alignment
{
    notAnchored,
    topLeft,
    topCenter,
    topRight,
    middleLeft,
    middleCenter,
    middleRight,
    bottomLeft,
    bottomCenter,
    bottomRight,
}

[Serializable]
public enum alignments
{
    notAnchored,
    topLeft,
    topCenter,
    topRight,
    middleLeft,
    middleCenter,
    middleRight,
    bottomLeft,
    bottomCenter,
    bottomRight,
}
