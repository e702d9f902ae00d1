/*
 * Outcome of a laser exchange, marked serializable: none, win, lose or tie.
 */
using System;

[Serializable]
public enum LaserStatus { nill, win, lose, equal }

