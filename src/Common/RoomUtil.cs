/*
 * Finds the room a Revit element belongs to by trying sources in turn. It tries the host room
 * parameter, then a family instance's room in its creation phase, then its door or from/to rooms.
 * It then tries the element itself when it is a room, and the room at the location point of a
 * point-located area. If all of these give nothing and the caller asks for it, the members of the
 * element's group are searched with the group lookup turned off.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    public static class RoomUtil
    {
        /// <summary>
        /// Returns null when no source gives a room. The recursive calls over group members pass
        /// checkGroup as false, so a group is searched one level deep and members never look at
        /// their own group again.
        /// </summary>
        public static Autodesk.Revit.DB.Architecture.Room GetRoom(Element element, bool checkGroup)
        {
            Autodesk.Revit.DB.Architecture.Room room = null;
            var roomParameter = element.get_Parameter(BuiltInParameter.HOST_ROOM_ID);
            // An id of -1 is the invalid element id, meaning no host room is set. With a valid id
            // the method returns here even if the element it names is not a Room. In that case the
            // result is null, and the later sources and the group check are not tried.
            if (roomParameter != null && roomParameter.AsElementId().IntegerValue != -1)
            {
                Element roomElement = element.Document.GetElement(roomParameter.AsElementId());

                room = roomElement as Autodesk.Revit.DB.Architecture.Room;
                return room;
            }
            if (element is Autodesk.Revit.DB.FamilyInstance)
            {
                Autodesk.Revit.DB.FamilyInstance fi = element as Autodesk.Revit.DB.FamilyInstance;
                // If any call in this block throws, the exception is dropped and room keeps the
                // value it had, so the method goes on to the group check.
                try
                {
                    // The room is read in the instance's creation phase when it has one, and
                    // through the phase-less property otherwise.
                    Phase phase = fi.PhaseCreated;
                    if (phase != null)
                        room = fi.get_Room(phase);
                    else
                        room = fi.Room;
                    if (room != null)
                        return room;

                    // For doors the no-phase ToRoom and FromRoom are read only when no phase
                    // exists, and FromRoom wins when both are set.
                    if (fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors)
                    {
                        // With a phase, doors prefer the to-room and fall back to the from-room.
                        if (phase != null)
                        {
                            if (fi.get_ToRoom(phase) != null)
                                room = fi.get_ToRoom(phase);
                            else if (fi.get_FromRoom(phase) != null)
                                room = fi.get_FromRoom(phase);
                        }
                        else
                        {
                            if (fi.ToRoom != null)
                                room = fi.ToRoom;
                            if (fi.FromRoom != null)
                                room = fi.FromRoom;
                        }
                    }
                    else
                    {
                        // Other family instances prefer the from-room and fall back to the
                        // to-room, with or without a phase.
                        if (phase != null)
                        {
                            if (fi.get_FromRoom(phase) != null)
                                room = fi.get_FromRoom(phase);
                            else if (fi.get_ToRoom(phase) != null)
                                room = fi.get_ToRoom(phase);
                        }
                        else
                        {
                            if (fi.FromRoom != null)
                                room = fi.FromRoom;
                            else if (fi.ToRoom != null)
                                room = fi.ToRoom;
                        }
                    }
                    if (room != null)
                        return room;
                }
                catch (Exception e)
                { }
            }
            else if (element is Autodesk.Revit.DB.Architecture.Room)
                return element as Autodesk.Revit.DB.Architecture.Room;
            else if (element is Autodesk.Revit.DB.Area && element.Location is LocationPoint)
            {
                // An area is mapped to the room containing its location point, in the area's
                // creation phase when it has one.
                if (element.PhaseCreated != null)
                    room = element.Document.GetRoomAtPoint(((LocationPoint)element.Location).Point, element.PhaseCreated);
                else
                    room = element.Document.GetRoomAtPoint(((LocationPoint)element.Location).Point);
            }

            if (room != null)
                return room;

            // In a group a room is returned only when the members give exactly one distinct room;
            // more than one gives no room.
            if (checkGroup)
            {
                if (element.Group != null)
                {
                    // Member types are skipped, so only placed elements are asked for a room.
                    var memberElements = element.Group.Members.Cast<Element>().Where(el => !(el is ElementType));
                    if (memberElements.Count() > 0)
                    {
                        var rooms =
                            memberElements.
                                Select(el => GetRoom(el, false)).
                                    Where(rm => rm != null).
                                        Distinct(ElementComparer<Autodesk.Revit.DB.Architecture.Room>.Instance);
                        // Example: members in rooms A, A and B give two distinct rooms, so the
                        // result is null. Members in A, A and no room give only A.
                        room = rooms.Count() == 1 ? rooms.First() : null;
                    }
                }
            }
            return room;
        }


        static double _defaulHeight = 13.123359580052494;

        public static void GetFloorsAndCeilingsOnRoomLocationPoint(Autodesk.Revit.DB.Architecture.Room room)
        {

        }
    }
}
