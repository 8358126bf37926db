/*
 * Declares event delegate types taking zero, one or two generic arguments.
 */
using UnityEngine;

public delegate void GameEvent();
public delegate void GameEvent<T>(T arg);
public delegate void GameEvent<T1, T2>(T1 arg1, T2 arg2);
