/*
 * Serializable enum choosing between god-ray and radial blur, with fixed values.
 */
using System;

[Serializable]
public enum BlurMode
{
    GodRays = 0,
    Radialblur = 1
}
