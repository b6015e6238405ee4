using System;
using System.Text;
using System.Collections;
using com.prideren.omne.om;

namespace com.prideren.omne.cache
{
    class CacheEntry
    {

        /// <summary>The fields in the item-key used to uniquely identify the item
        /// ie; SC, LPR </summary>
        internal string[] asKeys;

        /// <summary>The OMNM containing the 'global' State.
        /// At any given point, this is the 'global' or 'last' update
        /// set that has been applied to the cached-state.</summary>
        /// 

        internal OMNM oPermData;

        /// <summary>The OMNM containing the 'differential' state.
        /// This contains merged sets of updates between cache retrievals
        /// that represent changes over the state.</summary>
        internal OMNM oCurData;

        /// <summary>The 'set' updates received.  Total updates have been received for the item.</summary>
        internal long lPermUpdates;
        /// <summary>This is the total updates received for the item since the last
        /// cache retrieval.</summary>
        internal long lCurUpdates;

        /// <summary>The 'changed' flag.  If this is true since the last cache retrieve,
        /// the entry will be on the 'getChanged' list.</summary>
        internal Boolean bChanged;

        /// <summary>The time of the last update.</summary>
        internal DateTime oLastUpdate;

        internal CacheEntry(string[] asKeysIn)
        {
            asKeys = new string[asKeysIn.Length];
            for (int i = 0, length = asKeys.Length; i < length; i++)
            {
                asKeys[i] = asKeysIn[i];
            }

            oPermData = new OMNM();
            oCurData = new OMNM();
        }

        internal Boolean update(OMNM oNm)
        {
            // merge modifies the 'cur' map state to represent the full cache
            // merge modifies the 'diff' map state to represent the delta merge with 'cur'

            bool bMerged;
            Boolean bRetChanged = false;
            bMerged = merge(oNm, oPermData, oCurData);
            lPermUpdates++;
            lCurUpdates++;

            if (!bChanged)
            {
                if (bMerged)
                {
                    bChanged = true;
                    bRetChanged = true;
                }
            }
            oLastUpdate = DateTime.Now;
            return bRetChanged;
        }

        /// <summary>Merges the contents of a quote message into the contents of the map.</summary>
        ///
        /// <param name="oNewNm">The new update retrieved from the QuoteSubscription.</param>
        ///
        /// <param name="oCacheNm">The overall state.</param>
        ///
        /// <param name="oDiffNm">The changed state.</param>
        ///
        /// <returns>Returns true if any value was changed or added.</returns>

        internal Boolean merge(OMNM oNewNm, OMNM oCacheNm, OMNM oDiffNm)
        {
            OMField oNewField, oCacheField;
            IList fields = oNewNm.OMgetFieldList();
            int iLen = fields.Count;
            int iLenCache;
            int iLenNew;
            int iLenDiff;
            int iMin;
            int iRest;
            Boolean bRet = false;

            for (int i = 0; i < iLen; i++)
            {
                int iField = Convert.ToInt32(fields[i]);
                iLenCache = oCacheNm.OMgetFieldCount(iField);
                iLenNew = oNewNm.OMgetFieldCount(iField);
                iLenDiff = oDiffNm.OMgetFieldCount(iField);

                if (iLenNew < iLenCache)
                    iMin = iLenNew;
                else
                    iMin = iLenCache;

                iRest = iLenNew - iMin;

                // update common data
                for (int j = 0; j < iMin; j++)
                {
                    oNewField = oNewNm.OMgetData(iField, j);
                    oCacheField = oCacheNm.OMgetData(iField, j);

                    if (!((object)oCacheField).Equals(oNewField))
                    {
                        oCacheNm.OMreplaceData(iField, j, oNewField);
                        if (iLenDiff >= j + 1)
                        {
                            oDiffNm.OMreplaceData(iField, j, oNewField);
                        }
                        else
                        {
                            oDiffNm.OMaddData(oNewField);
                        }
                        bRet = true;
                    }
                }

                // add new data
                for (int j = 0; j < iRest; j++)
                {
                    bRet = true;
                    oNewField = oNewNm.OMgetData(iField, j + iMin);

                    oCacheNm.OMaddData(oNewField);
                    oDiffNm.OMaddData(oNewField);
                }
            }

            return bRet;
        }


        /// <summary>
        /// String representation of the cache entry.
        /// </summary>
        /// <returns>Text description of the cache entry.</returns>
        /// <seealso cref="OmneCache">
        public override string ToString()
        {
            StringBuilder oBuf = new StringBuilder();
            oBuf.Append("\n                         Keys : ");

            for (int i = 0, length = asKeys.Length; i < length; i++)
            {
                oBuf.Append(asKeys[i]);
                oBuf.Append(" ");
            }

            oBuf.Append("\n");
            oBuf.Append("               Global updates : " + lPermUpdates + "\n");
            oBuf.Append(" Updates since last retrieval : " + lCurUpdates + "\n");
            oBuf.Append("Modified since last retrieval : " + bChanged + "\n");
            oBuf.Append("             Last update time : " + OMMisc.OMgetFmtTime(oLastUpdate, 9) + "\n");

            try
            {
                oBuf.Append("                 Global data : ");
                oPermData.OMdump(oBuf);
                oBuf.Append("   Data since last retrieval : ");
                oCurData.OMdump(oBuf);
            }
            catch (OMException e)
            {
                oBuf.Append(e);
            }

            return oBuf.ToString();
        }
    }



}
