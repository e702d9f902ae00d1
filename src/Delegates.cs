/*
 * Delegate types for coroutine methods, with and without one argument.
 */
using System.Collections;

public delegate IEnumerator CoroutineDelegate();
public delegate IEnumerator CoroutineDelegate<T>(T arg);
