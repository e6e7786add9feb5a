/*
 * Runs an action on a value and returns that same value, for chaining.
 */
using System;

namespace System
{
    public static class ObjectExtensions
    {
        public static T With<T>(this T obj, Action<T> action)
        {
            action.Invoke(obj);
            return obj;
        }
    }
}
