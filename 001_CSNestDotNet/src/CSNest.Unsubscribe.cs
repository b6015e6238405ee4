/*
 * Removes market-data subscriptions from both the local bookkeeping in CGeneral and the broadcast
 * DD engine's watch list. CGeneral.dctSubscribe maps keys of the form exchange:symbol to
 * collections of short flags, and CGeneral.lstSubscribeIndex holds exchange names. The
 * one-argument overload drops every key and index entry for an exchange, then removes each watch
 * whose first subscription field is that exchange segment. The three-argument overload removes one
 * flag for one exchange and symbol, and removes the matching watch only once no flags remain. Both
 * check the login flag first and report errors through ErrorNotify.
 */
using System;
using System.Collections.Generic;
using com.prideren.omne.ose;
using com.prideren.omne;
using System.Collections;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    public partial class CSNest
    {
        /// <summary>
        /// Unsubscribes everything for one exchange. The exchange is trimmed before use, so a null
        /// argument fails at Trim and is reported through the catch, while an empty or
        /// whitespace-only one raises "Exchange required".
        /// </summary>
        public void Unsubscribe(String sExchange)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    sExchange = sExchange.Trim();
                    //Exchange should not be null
                    if (string.IsNullOrEmpty(sExchange)) throw new Exception("Exchange required");

                    //Remove internal maps
                    if (CGeneral.dctSubscribe != null)
                    {
                        // Keys are copied into an array first, so entries can be removed from
                        // dctSubscribe inside the loop without changing the collection being
                        // iterated.
                        string[] asKeys = new string[CGeneral.dctSubscribe.Keys.Count];
                        CGeneral.dctSubscribe.Keys.CopyTo(asKeys, 0);
                        int iTotalKeysLength = asKeys.Length;

                        CGeneral.PushLog(@"Removing internal maps for subscriptions (dctSubscribe)...");
                        string sKey = "";
                        for (int index = iTotalKeysLength - 1; index >= 0; index--)
                        {
                            sKey = asKeys[index];
                            // The colon in the prefix keeps exchanges apart: for exchange "X", the
                            // key "X:101" is removed but "XY:101" is kept.
                            if (sKey.StartsWith(sExchange + ":"))
                            {
                                CGeneral.PushLog(@"   Removing internal map for key [" + sKey + "]");
                                // Each flag collection is emptied and set to null before its entry
                                // is removed from the dictionary.
                                CGeneral.dctSubscribe[sKey].Clear();
                                CGeneral.dctSubscribe[sKey] = null;
                                CGeneral.dctSubscribe.Remove(sKey);
                            }
                        }
                        CGeneral.PushLog(@"Removed internal maps for subscriptions (dctSubscribe).");
                    }

                    if (CGeneral.lstSubscribeIndex != null)
                    {
                        CGeneral.PushLog(@"Removing internal maps for subscriptions (lstSubscribeIndex)...");
                        // lstSubscribeIndex is matched on the bare exchange name, not on
                        // exchange:symbol keys.
                        if (CGeneral.lstSubscribeIndex.Contains(sExchange))
                            CGeneral.lstSubscribeIndex.Remove(sExchange);
                        CGeneral.PushLog(@"Removed internal maps for subscriptions (lstSubscribeIndex).");
                    }

                    //Get watchlist from the subscription DD
                    IList watchList = COmne.oBcastDDEngine.getWatchList();
                    if (watchList != null)
                    {
                        CGeneral.PushLog(@"Removing subscription watches from the DD...");
                        // The loop runs from the last index down, so if removing a watch shrinks
                        // this list, the indexes still to visit stay valid.
                        int listSize = watchList.Count;
                        WatchInfo watchInfo = null;

                        //Remove watches one by one
                        for (int index = listSize - 1; index >= 0; index--)
                        {
                            watchInfo = (WatchInfo)watchList[index];
                            OMField[] subscriptions = watchInfo.getSubscriptions();

                            //Remove Watch
                            if (subscriptions != null)
                            {
                                // Only the first subscription field is examined. A watch is
                                // removed when that field is F_EXCH_SEG with data equal to the
                                // trimmed exchange, whatever other fields the watch has.
                                if (subscriptions[0].OMgetFieldId() == OMNest.F_EXCH_SEG && subscriptions[0].OMgetDataString() == sExchange)
                                {
                                    CGeneral.PushLog(@"   Removing watch for: [" + subscriptions[0].OMgetFieldId().ToString().Trim() + @" = " + subscriptions[0].OMgetDataString() + "]");
                                    COmne.oBcastDDEngine.removeWatch(watchInfo);
                                }
                            }
                        }
                        CGeneral.PushLog(@"Removed subscription watches from the DD.");
                    }
                }
                else { throw new Exception("Not yet logged in."); }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[Unsubscribe]: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes one flag for one exchange and symbol. The exchange is trimmed but the symbol is
        /// not, so " 101" and "101" form different keys. A flag not listed in
        /// CGeneral.siSubscribeFlags is rejected before any state changes.
        /// </summary>
        public void Unsubscribe(String sExchange, String sSymbol, short siFlag)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    sExchange = sExchange.Trim();
                    //Exchange should not be null
                    if (String.IsNullOrEmpty(sExchange)) throw new Exception("Exchange required");

                    if (String.IsNullOrEmpty(sSymbol)) throw new Exception("Symbol required");

                    if (!CGeneral.siSubscribeFlags.Contains(siFlag)) throw new Exception("Invalid flag: (" + siFlag.ToString() + ")");

                    //Remove internal maps
                    if (CGeneral.dctSubscribe != null)
                    {
                        // An unknown key, a null collection or an absent flag removes no flag. A
                        // collection that exists but is already empty still goes on to the watch
                        // removal below.
                        string sKey = sExchange + ":" + sSymbol;
                        if (CGeneral.dctSubscribe.ContainsKey(sKey))
                        {
                            if ((CGeneral.dctSubscribe[sKey] != null))
                            {
                                if (CGeneral.dctSubscribe[sKey].Contains(siFlag))
                                {
                                    CGeneral.PushLog(@"Removing the given flag for the suscription...");
                                    CGeneral.dctSubscribe[sKey].Remove(siFlag);
                                    CGeneral.PushLog(@"Removed the given flag for the suscription.");
                                }

                                // Watches are removed only once no flags remain. With flags {1,
                                // 2}, unsubscribing 1 keeps the watch, and unsubscribing 2
                                // afterwards removes it. The emptied collection stays in
                                // dctSubscribe under its key.
                                if (CGeneral.dctSubscribe[sKey].Count == 0)
                                {
                                    //Get watchlist from the subscription DD
                                    IList watchList = COmne.oBcastDDEngine.getWatchList();
                                    if (watchList != null)
                                    {
                                        CGeneral.PushLog(@"Removing subscription watches from the DD...");
                                        int listSize = watchList.Count;
                                        WatchInfo watchInfo = null;

                                        //Remove watches one by one
                                        for (int index = listSize - 1; index >= 0; index--)
                                        {
                                            watchInfo = (WatchInfo)watchList[index];
                                            OMField[] subscriptions = watchInfo.getSubscriptions();

                                            //Remove Watch
                                            if (subscriptions != null)
                                            {
                                                // A watch matches when its first field is F_EXCH_SEG
                                                // with data equal to the exchange and its second
                                                // field is F_TOKEN with data equal to sSymbol. The
                                                // symbol argument is therefore compared as a token
                                                // string.
                                                if ((subscriptions[0].OMgetFieldId() == OMNest.F_EXCH_SEG && subscriptions[0].OMgetDataString() == sExchange) && (subscriptions[1].OMgetFieldId() == OMNest.F_TOKEN && subscriptions[1].OMgetDataString() == sSymbol))
                                                {
                                                    CGeneral.PushLog(@"   Removing watch for key: [" + subscriptions[0].OMgetFieldId().ToString().Trim() + @" = " + subscriptions[0].OMgetDataString() + " and " + subscriptions[1].OMgetFieldId().ToString().Trim() + @" = " + subscriptions[1].OMgetDataString() + "]");
                                                    COmne.oBcastDDEngine.removeWatch(watchInfo);
                                                }
                                            }
                                        }
                                        CGeneral.PushLog(@"Removed subscription watches from the DD.");
                                    }
                                }
                            }
                        }
                    }
                }
                else { throw new Exception("Not yet logged in."); }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[Unsubscribe]: " + ex.Message);
            }
        }
    }
}
