/*
 * Generic callback that takes one value of type T and returns nothing, marked Serializable.
 */
using System;

[Serializable]
public delegate void ValueCallback<T>(T value);
