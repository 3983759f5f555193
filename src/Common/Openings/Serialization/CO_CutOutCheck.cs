/*
 * Collects two lists for a cut-out check: old cut-outs and new element pairs. Both start empty,
 * and the Add methods append without checking for duplicates or nulls.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization
{
   public  class CO_CutOutCheck
    {

        public List<PelreLia_CutOut> Old;
        public List<PelreLiaElementPair> New;

        public CO_CutOutCheck()
        {
         Old = new List<PelreLia_CutOut>();
         New  = new List<PelreLiaElementPair>();

        }


        public void AddOld(PelreLia_CutOut o)
        {

            Old.Add(o);

        }



        public void AddNew(PelreLiaElementPair o)
        {

            New.Add(o);

        }

       



    }
}
