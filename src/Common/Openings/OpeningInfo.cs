/*
 * Records identifiers tying an opening to the element it was formed from, to linked instances, to
 * cuts and to a new opening, plus optional geometric details. Each constructor fills only the
 * identifier fields it takes. FillOpeningInfo reads an opening element from the Revit model to
 * build an ExtendedOpeningInfo with size, host, position and type id.
 */
using Autodesk.Revit.DB;


namespace PelreLia.Revit.BID.LorroZo.Common.Openings
{
  public  class OpeningInfo
    {
      public string openingUID;
      public string formOpeningFromUID;
      public string linkedInstancesUID;
      public string openingCutsUID ; 
      public string newOpeningUID ; 
      public int openingID;
      public  bool HasWHParam;
      public ExtendedOpeningInfo extendedInfo;


      public OpeningInfo()
        {



        }


      /// <summary>
      /// Always replaces extendedInfo, so a null opening leaves an empty ExtendedOpeningInfo (zero
      /// sizes, null host UID and position) in place of any earlier details.
      /// </summary>
      public void FillOpeningInfo( Element opening)
      {
          extendedInfo = new ExtendedOpeningInfo();

          if (opening != null)
          {

              // Start at 0 and are filled by ref from the opening in API units.
              double W = 0, H = 0;

             CommonOpening.GetDimensionsApiUnits(opening, ref W, ref H, opening.Document);

              extendedInfo.Width = W;
              extendedInfo.Heigth = H;

              ElementInfoCS hostofOpening = ElementInfoCS.GetHostData(opening);

              // Host id and UID stay at 0 and null when no host data or host element is found.
              if (hostofOpening != null)
              {
                  if (hostofOpening.HostElement != null)
                  {

                      extendedInfo.HostId = hostofOpening.HostElement.Id.IntegerValue;
                      extendedInfo.HostUID = hostofOpening.HostElement.UniqueId;

                  }
              }

              extendedInfo.Position = new Serialization.PelreLiaCutPoint (MyGeometry.GetLocationPointPoint(opening));
              extendedInfo.TypeID =  opening.GetTypeId().IntegerValue ;
          }
      }

       /// <summary>
       /// Only this overload sets the built-in width/height flag and the numeric id; the shorter
       /// ones leave them false and 0.
       /// </summary>
       public OpeningInfo(string openingUID, string elementUID, string linkedInstancesUID, string openingCutsUID, string newOpeningUID, int openingID, bool hasBuiltinWHParams)
        {


            this.HasWHParam = hasBuiltinWHParams;
            this.openingUID = openingUID;
            this.formOpeningFromUID = elementUID;
            this.linkedInstancesUID = linkedInstancesUID;
            this.openingCutsUID = openingCutsUID;
            this.newOpeningUID = newOpeningUID;
            this.openingID = openingID;

        }


       public OpeningInfo(string openingUID, string elementUID, string linkedInstancesUID, string openingCutsUID)
       {

           this.openingUID = openingUID;
           this.formOpeningFromUID = elementUID;
           this.linkedInstancesUID = linkedInstancesUID;
           this.openingCutsUID = openingCutsUID;

       }


       public OpeningInfo(string openingUID, string elementUID, string linkedInstancesUID)
       {
           this.openingUID = openingUID;
           this.formOpeningFromUID = elementUID;
           this.linkedInstancesUID = linkedInstancesUID;

       }
    }


    /// <summary>
    /// Holds an opening's size, host and position; each property reads and writes its backing field
    /// directly.
    /// </summary>
    public class ExtendedOpeningInfo{



        double  width;
        double heigth;
        int  hostId;
        string  hostUID;
        int   typeID;
        PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization.PelreLiaCutPoint position;


        public double  Width{get{return width;}set{width=value;}}
        public double Heigth{get{return heigth;}set{heigth =value;}}
        public int HostId{get{return hostId;}set{hostId=value;}}
        public string  HostUID{get{return hostUID;}set{hostUID=value;}}
        public int TypeID{get{return typeID;}set{typeID =value;}}
        public PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization.PelreLiaCutPoint Position{get{return position;}set{position=value;}}
           

    
    }


}
