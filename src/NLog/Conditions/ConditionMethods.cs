using System;

namespace NLog.Conditions
{
    /// <summary>
    /// Condition methods.
    /// </summary>
    [ConditionMethods]
    public class ConditionMethods
    {
        /// <summary>
        /// Evaluates whether the two objects are equal.
        /// </summary>
        [ConditionMethod("equals")]
        public static bool Equals2(object o1, object o2) //object may be bool,string,double,int,..
        {
            // Equality follows the runtime type's Equals, so a boxed int 1 and a double 1.0 are
            // not equal. A null first argument throws.
            return o1.Equals(o2);
        }


        /// <summary>
        /// Evaluates whether the first string contains the second string.
        /// </summary>
        [ConditionMethod("contains")]
        public static bool Contains(string s1, string s2)
        {
            // IndexOf(string) compares using the current culture. An empty s2 always matches
            // because IndexOf returns 0.
            return s1.IndexOf(s2) >= 0;
        }

        /// <summary>
        /// Evaluates whether the first string starts with the second string.
        /// </summary>
        [ConditionMethod("starts-with")]
        public static bool StartsWith(string s1, string s2)
        {
            // StartsWith and EndsWith also compare using the current culture, and null arguments
            // throw.
            return s1.StartsWith(s2);
        }

        /// <summary>
        /// Evaluates whether the first string ends with the second string.
        /// </summary>
        [ConditionMethod("ends-with")]
        public static bool EndsWith(string s1, string s2)

        {
            return s1.EndsWith(s2);
        }

        /// <summary>
        /// Gets the length of the specified string.
        /// </summary>
        [ConditionMethod("length")]
        public static int Length(String s)
        {
            return s.Length;
        }
    }
}
