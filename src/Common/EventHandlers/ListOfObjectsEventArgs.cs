/*
 * Event arguments carrying a list of objects; the constructor stores the caller's list reference.
 */
using System;
using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.Common.EventHandlers
{
    public class ListOfObjectsEventArgs : EventArgs
    {
        public List<object> Objects;

        public ListOfObjectsEventArgs(List<object> Objects)
        {
            this.Objects = Objects;
        }
    }
}
