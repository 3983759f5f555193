/*
 * A serializable pair of a string key and an untyped value; the parameterless constructor leaves
 * both null.
 */
using System;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    [Serializable]
    public class KeyValueObject
    {

       public  string Key;
       public Object Value;


       public KeyValueObject()
        {

        }

       public KeyValueObject(string Key , Object Value)
        {
            this.Key = Key;
            this.Value = Value;

        }



    }
}
