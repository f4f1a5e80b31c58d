/*
 * Splits a list length into consecutive, non-overlapping pages, each described by inclusive start
 * and end indices and returned in order.
 */
using System.Collections.Generic;

namespace Dorrano.Models
{
    class pagedescription
    {
        public int startindex { get; set; }
        public int endindex { get; set; }

        public pagedescription()
        {

        }
    }

    class PagingClass
    {

        /// <summary>
        /// Each full page holds delemeter+1 items because endindex is inclusive; for example,
        /// length 10 and delemeter 3 give 0–3, 4–7, then 8–9.
        /// </summary>
        public static List<pagedescription> paging(int listlengt, int delemeter)
        {
         

            List<pagedescription> pagedescription = new List<pagedescription>();

            int startindexOld = 0;

            while (startindexOld + delemeter < listlengt )
            {
                pagedescription pageInfo = new pagedescription();
                pageInfo.startindex = startindexOld;
                pageInfo.endindex = startindexOld + delemeter  ;

                // The +1 moves past the inclusive end so the next page does not repeat it.
                startindexOld = startindexOld + delemeter +1;

                pagedescription.Add(pageInfo);
            }

            // Adds the final partial page when items remain; a length of 0 returns an empty list.
            if(startindexOld < listlengt)
            {
                pagedescription pageInfo = new pagedescription();

                int remainder = listlengt - startindexOld;

                pageInfo.startindex = startindexOld;
                pageInfo.endindex = startindexOld + remainder -1;

                pagedescription.Add(pageInfo);
            }




            return pagedescription;
        }
    }
}
