/*
 * Stores string key–value pairs and provides static helpers that treat a List<KeyValue> as a small
 * ordered map, searched linearly from the front. AddItem and AddItemIfBothUnique create the list
 * through their ref parameter when it is null, and both use the GetItem overloads to find existing
 * entries. The lookup helpers swallow exceptions, so a null list reads as "not found", giving null
 * or false.
 */
using System;
using System.Collections.Generic;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Serializations
{
    public class KeyValue
    {
        public string Key;
        public string Value;

        public KeyValue()
        {

        }

        public KeyValue(string Key, string Value)
        {
            this.Key = Key;
            this.Value = Value;
        }


        /// <summary>
        /// Updates or inserts by key: the first entry whose Key matches (ordinal, case-sensitive)
        /// gets the new Value, otherwise a pair is appended; with duplicate keys only the first
        /// changes.
        /// </summary>
        public static void AddItem(ref List<KeyValue> list, string Key, string Value)
        {
            if (list == null)
            {
                list = new List<KeyValue>();
            }

            KeyValue keyValue = GetItem(list, Key);
            if (keyValue == null)
            {
                list.Add(new KeyValue(Key, Value));
            }
            else
            {
                keyValue.Value = Value;
            }
        }

        /// <summary>
        /// Appends only when no entry matches both key and value, so one key can hold several
        /// values: ("a","1") then ("a","2") leaves two entries, while repeating ("a","1") adds
        /// nothing.
        /// </summary>
        public static void AddItemIfBothUnique(ref List<KeyValue> list, string Key, string Value)
        {
            if (list == null)
            {
                list = new List<KeyValue>();
            }

            KeyValue keyValue = GetItem(list, Key, Value);
            if (keyValue == null)
            {
                list.Add(new KeyValue(Key, Value));
            }
        }

        /// <summary>
        /// A null list throws inside the loop, and the catch turns that into null.
        /// </summary>
        public static KeyValue GetItem(List<KeyValue> list, string Key)
        {
            try
            {
                foreach (KeyValue keyValue in list)
                {
                    if (keyValue.Key == Key)
                    {
                        return keyValue;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public static KeyValue GetItem(List<KeyValue> list, string Key, string Value)
        {
            try
            {
                foreach (KeyValue keyValue in list)
                {
                    if (keyValue.Key == Key && keyValue.Value == Value)
                    {
                        return keyValue;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Null means either the key is absent or its stored Value is null; callers cannot tell
        /// these apart.
        /// </summary>
        public static string GetItemValue(List<KeyValue> list, string Key)
        {
            try
            {
                foreach (KeyValue keyValue in list)
                {
                    if (keyValue.Key == Key)
                    {
                        return keyValue.Value;
                    }
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Convert.ToBoolean accepts "true" or "false" in any letter case and gives false for null;
        /// other text such as "yes" throws FormatException, which also ends as false.
        /// </summary>
        public static bool GetItemValueAsBoolean(List<KeyValue> list, string Key)
        {
            try
            {
                return Convert.ToBoolean(GetItemValue(list, Key));
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Compares one way only: x={a:1} with y={a:1,b:2} gives true, but swapped gives false
        /// because b maps to null.
        /// </summary>
        public static bool AreValuesEquals(List<KeyValue> x, List<KeyValue> y)
        {
            try
            {
                foreach (KeyValue keyValueX in x)
                {
                    if ((keyValueX.Value != GetItemValue(y, keyValueX.Key)))
                        return false;
                }
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Clones a List of KeyValues
        /// </summary>
        /// <param name="oldValue">The KeyValue list to clone</param>
        /// <returns>The cloned KeyValue list</returns>
        public static List<KeyValue> Clone(List<KeyValue> oldValue)
        {
            // New KeyValue objects make edits to the clone leave the original untouched; a null
            // input is logged and yields an empty list.
            List<KeyValue> newKeyValue = new List<KeyValue>();
            try
            {
                foreach (KeyValue keyValue in oldValue)
                {
                    newKeyValue.Add(new KeyValue(keyValue.Key, keyValue.Value));
                }
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" List<KeyValue> Clone(List<KeyValue> oldValue) ", ex);
            }
            return newKeyValue;
        }
    }
}
