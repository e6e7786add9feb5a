/*
 * Parses a case-sensitive enum name into T, returning defaultValue when Enum.Parse throws for any
 * reason, such as an unknown or null name.
 */
using System;
using System.Reflection;

namespace System
{
    public static class TypeExtensions
    { 
        public static T ToEnum<T>(this string enumName, T defaultValue = default)
        {
            try
            {
                return (T)Enum.Parse(typeof(T), enumName);
            }
            catch (Exception)
            {
                return defaultValue;
            }

        }
    }
}
