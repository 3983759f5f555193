/*
 * Lets collections treat Revit elements as equal when their UniqueId strings match, so separately
 * fetched objects for one model element compare equal; Instance lazily creates one comparer per
 * element type.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    public class ElementComparer<elementType> : IEqualityComparer<elementType>
                            where elementType : Element
    {
        static ElementComparer<elementType> _instance;
        public static ElementComparer<elementType> Instance {
            get{
                if (_instance == null) {
                    _instance = new ElementComparer<elementType> ();
                }
                return _instance;
            }
        }

        public bool Equals(elementType x, elementType y)
        {
            // Two nulls count as equal; a null against a non-null does not.
            if(x != null && y != null)
                return x.UniqueId.Equals(y.UniqueId);
            if (x == null && y == null)
                return true;
            return false;
        }

        public int GetHashCode(elementType obj)
        {
            // Unlike Equals, this rejects null, so hashed collections throw on null elements.
            if(obj != null)            
                return obj.UniqueId.GetHashCode();
            throw new Exception("GetHashCode obj is Null!");
        }        
    }
}
