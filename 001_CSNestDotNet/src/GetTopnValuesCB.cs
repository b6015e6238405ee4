/*
 * Handles the reply to one request: from each returned message it reads an exchange, a symbol and
 * four ten-slot top and bottom groups, and forwards them to the shared sink CGeneral.oINestRespCB.
 * A reply whose first RP_CODE entry is empty counts as success. For that case the sink receives
 * GetTopnValuesStart, then one SendTopnValues call per message in list order, then
 * GetTopnValuesEnd. Any other RP_CODE list becomes an exception whose text is the codes joined by
 * pipes. Every exception, including a number that fails to parse, ends in a single ErrorNotify
 * call, so a failure part-way through the messages leaves the sink with a Start but no End.
 */
using System;
using System.Collections;
using System.Globalization;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    /// <summary>
    /// The class holds nothing between calls except the constant name string, so all work for a
    /// reply happens inside one notify call and no earlier reply affects a later one.
    /// </summary>
    internal class GetTopnValuesCB : RqCb
    {
        /// <summary>
        /// Used only inside the bracketed tag of error text, which gives messages such as
        /// "[GetTopnValuesCB_notify]: E1|E2" when the reply carries the codes E1 and E2.
        /// </summary>
        private string _sClassName = "GetTopnValuesCB";

        /// <summary>
        /// Only oRq is read; oNM and oContext play no part. Results and errors leave this method
        /// only through calls on CGeneral.oINestRespCB, never through a return value or a thrown
        /// exception.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            // Used only on the failure path, where it collects the pipe-joined RP_CODE entries; on
            // success it stays empty and is never read.
            string sMessage = "";

            try
            {
                // With no reply part at all the method returns without touching the sink: no
                // Start, no End and no ErrorNotify are sent.
                if (oRq.OMgetRpCount() > 0)
                {
                    // Only the first reply part is examined, both for its status codes and,
                    // further down, for its data messages; any further parts are ignored.
                    var oNM1 = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    // An RP_CODE field with zero entries takes the same silent path as a missing
                    // reply, so the sink hears nothing about this request.
                    if (oNM1.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        // A null from OMgetDataString is turned into "" before comparing, so a
                        // missing first code and a blank one both count as success. Only entry 0
                        // decides the outcome; the other entries matter only when building the
                        // error text.
                        if ((oNM1.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")//Success
                        {
                            // Called once per successful reply, before the data messages are
                            // fetched or any of their fields are read.
                            CGeneral.oINestRespCB.GetTopnValuesStart();

                            // The data messages come from the same first reply part whose status
                            // was just checked, and their count decides how many SendTopnValues
                            // calls follow.
                            var Msgs = oRq.OMgetRp(0).OMgetRpMsgs();

                            // An exception while handling message k ends the loop, so messages 0
                            // to k-1 have already been delivered to the sink and message k and all
                            // after it are not.
                            for (int i = 0; i < Msgs.Count; i++)
                            {
                                // The cast is checked at run time: an element that is not an OMNM
                                // throws InvalidCastException, which the catch below reports with
                                // that exception's own message.
                                OMNM _oNM1 = (OMNM)Msgs[i];

                                // Every field is read at index 0 only, a null becomes "" and
                                // surrounding whitespace is trimmed. For example "  NSE " arrives
                                // as "NSE", and an absent tag arrives as an empty string.
                                var sExchange = (_oNM1.OMgetDataString(59302, 0) ?? "").Trim();
                                // Exchange and symbol are forwarded exactly as read, with no
                                // check, so an empty string reaches the sink when either tag is
                                // missing.
                                var sSymbol = (_oNM1.OMgetDataString(59301, 0) ?? "").Trim();
                                // The ten sTopNNetOI strings come from ten consecutive tags,
                                // sTop1NetOI from 59051 through sTop10NetOI from 59060. Like the
                                // LTQ groups they are passed on as text and are never parsed here,
                                // so their format is not checked.
                                var sTop1NetOI = (_oNM1.OMgetDataString(59051, 0) ?? "").Trim();
                                var sTop2NetOI = (_oNM1.OMgetDataString(59052, 0) ?? "").Trim();
                                var sTop3NetOI = (_oNM1.OMgetDataString(59053, 0) ?? "").Trim();
                                var sTop4NetOI = (_oNM1.OMgetDataString(59054, 0) ?? "").Trim();
                                var sTop5NetOI = (_oNM1.OMgetDataString(59055, 0) ?? "").Trim();
                                var sTop6NetOI = (_oNM1.OMgetDataString(59056, 0) ?? "").Trim();
                                var sTop7NetOI = (_oNM1.OMgetDataString(59057, 0) ?? "").Trim();
                                var sTop8NetOI = (_oNM1.OMgetDataString(59058, 0) ?? "").Trim();
                                var sTop9NetOI = (_oNM1.OMgetDataString(59059, 0) ?? "").Trim();
                                var sTop10NetOI = (_oNM1.OMgetDataString(59060, 0) ?? "").Trim();
                                // The bottom group reads its own consecutive run, sBot1NetOI from
                                // 59201 up to sBot10NetOI from 59210. In each of the eight top and
                                // bottom groups, slot n is read from the run's first tag plus n-1.
                                var sBot1NetOI = (_oNM1.OMgetDataString(59201, 0) ?? "").Trim();
                                var sBot2NetOI = (_oNM1.OMgetDataString(59202, 0) ?? "").Trim();
                                var sBot3NetOI = (_oNM1.OMgetDataString(59203, 0) ?? "").Trim();
                                var sBot4NetOI = (_oNM1.OMgetDataString(59204, 0) ?? "").Trim();
                                var sBot5NetOI = (_oNM1.OMgetDataString(59205, 0) ?? "").Trim();
                                var sBot6NetOI = (_oNM1.OMgetDataString(59206, 0) ?? "").Trim();
                                var sBot7NetOI = (_oNM1.OMgetDataString(59207, 0) ?? "").Trim();
                                var sBot8NetOI = (_oNM1.OMgetDataString(59208, 0) ?? "").Trim();
                                var sBot9NetOI = (_oNM1.OMgetDataString(59209, 0) ?? "").Trim();
                                var sBot10NetOI = (_oNM1.OMgetDataString(59210, 0) ?? "").Trim();
                                // The LTQ strings, with the top run at 59001–59010 and the bottom
                                // run at 59151–59160, are also forwarded as raw text, and an empty
                                // string reaches the sink for each missing tag.
                                var sTop1LTQ = (_oNM1.OMgetDataString(59001, 0) ?? "").Trim();
                                var sTop2LTQ = (_oNM1.OMgetDataString(59002, 0) ?? "").Trim();
                                var sTop3LTQ = (_oNM1.OMgetDataString(59003, 0) ?? "").Trim();
                                var sTop4LTQ = (_oNM1.OMgetDataString(59004, 0) ?? "").Trim();
                                var sTop5LTQ = (_oNM1.OMgetDataString(59005, 0) ?? "").Trim();
                                var sTop6LTQ = (_oNM1.OMgetDataString(59006, 0) ?? "").Trim();
                                var sTop7LTQ = (_oNM1.OMgetDataString(59007, 0) ?? "").Trim();
                                var sTop8LTQ = (_oNM1.OMgetDataString(59008, 0) ?? "").Trim();
                                var sTop9LTQ = (_oNM1.OMgetDataString(59009, 0) ?? "").Trim();
                                var sTop10LTQ = (_oNM1.OMgetDataString(59010, 0) ?? "").Trim();
                                var sBot1LTQ = (_oNM1.OMgetDataString(59151, 0) ?? "").Trim();
                                var sBot2LTQ = (_oNM1.OMgetDataString(59152, 0) ?? "").Trim();
                                var sBot3LTQ = (_oNM1.OMgetDataString(59153, 0) ?? "").Trim();
                                var sBot4LTQ = (_oNM1.OMgetDataString(59154, 0) ?? "").Trim();
                                var sBot5LTQ = (_oNM1.OMgetDataString(59155, 0) ?? "").Trim();
                                var sBot6LTQ = (_oNM1.OMgetDataString(59156, 0) ?? "").Trim();
                                var sBot7LTQ = (_oNM1.OMgetDataString(59157, 0) ?? "").Trim();
                                var sBot8LTQ = (_oNM1.OMgetDataString(59158, 0) ?? "").Trim();
                                var sBot9LTQ = (_oNM1.OMgetDataString(59159, 0) ?? "").Trim();
                                var sBot10LTQ = (_oNM1.OMgetDataString(59160, 0) ?? "").Trim();
                                // The value groups, top at 59101–59110 and bottom at 59251–59260,
                                // are read as strings here and converted to doubles further down.
                                // These and the previous-close groups are the only fields this
                                // method converts.
                                var sValueTopn1 = (_oNM1.OMgetDataString(59101, 0) ?? "").Trim();
                                var sValueTopn2 = (_oNM1.OMgetDataString(59102, 0) ?? "").Trim();
                                var sValueTopn3 = (_oNM1.OMgetDataString(59103, 0) ?? "").Trim();
                                var sValueTopn4 = (_oNM1.OMgetDataString(59104, 0) ?? "").Trim();
                                var sValueTopn5 = (_oNM1.OMgetDataString(59105, 0) ?? "").Trim();
                                var sValueTopn6 = (_oNM1.OMgetDataString(59106, 0) ?? "").Trim();
                                var sValueTopn7 = (_oNM1.OMgetDataString(59107, 0) ?? "").Trim();
                                var sValueTopn8 = (_oNM1.OMgetDataString(59108, 0) ?? "").Trim();
                                var sValueTopn9 = (_oNM1.OMgetDataString(59109, 0) ?? "").Trim();
                                var sValueTopn10 = (_oNM1.OMgetDataString(59110, 0) ?? "").Trim();
                                var sValueBotn1 = (_oNM1.OMgetDataString(59251, 0) ?? "").Trim();
                                var sValueBotn2 = (_oNM1.OMgetDataString(59252, 0) ?? "").Trim();
                                var sValueBotn3 = (_oNM1.OMgetDataString(59253, 0) ?? "").Trim();
                                var sValueBotn4 = (_oNM1.OMgetDataString(59254, 0) ?? "").Trim();
                                var sValueBotn5 = (_oNM1.OMgetDataString(59255, 0) ?? "").Trim();
                                var sValueBotn6 = (_oNM1.OMgetDataString(59256, 0) ?? "").Trim();
                                var sValueBotn7 = (_oNM1.OMgetDataString(59257, 0) ?? "").Trim();
                                var sValueBotn8 = (_oNM1.OMgetDataString(59258, 0) ?? "").Trim();
                                var sValueBotn9 = (_oNM1.OMgetDataString(59259, 0) ?? "").Trim();
                                var sValueBotn10 = (_oNM1.OMgetDataString(59260, 0) ?? "").Trim();
                                // The previous-close strings are read last and are converted by
                                // the same rule as the value groups; their error texts name
                                // PrevClose slots instead of Value slots.
                                var sPrevCloseTopn1 = (_oNM1.OMgetDataString(60001, 0) ?? "").Trim();
                                var sPrevCloseTopn2 = (_oNM1.OMgetDataString(60002, 0) ?? "").Trim();
                                var sPrevCloseTopn3 = (_oNM1.OMgetDataString(60003, 0) ?? "").Trim();
                                var sPrevCloseTopn4 = (_oNM1.OMgetDataString(60004, 0) ?? "").Trim();
                                var sPrevCloseTopn5 = (_oNM1.OMgetDataString(60005, 0) ?? "").Trim();
                                var sPrevCloseTopn6 = (_oNM1.OMgetDataString(60006, 0) ?? "").Trim();
                                var sPrevCloseTopn7 = (_oNM1.OMgetDataString(60007, 0) ?? "").Trim();
                                var sPrevCloseTopn8 = (_oNM1.OMgetDataString(60008, 0) ?? "").Trim();
                                var sPrevCloseTopn9 = (_oNM1.OMgetDataString(60009, 0) ?? "").Trim();
                                var sPrevCloseTopn10 = (_oNM1.OMgetDataString(60010, 0) ?? "").Trim();
                                // With this run, at 60051–60060, all eighty group fields plus
                                // exchange and symbol have been read for the message, and every
                                // one is read even if a later conversion fails.
                                var sPrevCloseBotn1 = (_oNM1.OMgetDataString(60051, 0) ?? "").Trim();
                                var sPrevCloseBotn2 = (_oNM1.OMgetDataString(60052, 0) ?? "").Trim();
                                var sPrevCloseBotn3 = (_oNM1.OMgetDataString(60053, 0) ?? "").Trim();
                                var sPrevCloseBotn4 = (_oNM1.OMgetDataString(60054, 0) ?? "").Trim();
                                var sPrevCloseBotn5 = (_oNM1.OMgetDataString(60055, 0) ?? "").Trim();
                                var sPrevCloseBotn6 = (_oNM1.OMgetDataString(60056, 0) ?? "").Trim();
                                var sPrevCloseBotn7 = (_oNM1.OMgetDataString(60057, 0) ?? "").Trim();
                                var sPrevCloseBotn8 = (_oNM1.OMgetDataString(60058, 0) ?? "").Trim();
                                var sPrevCloseBotn9 = (_oNM1.OMgetDataString(60059, 0) ?? "").Trim();
                                var sPrevCloseBotn10 = (_oNM1.OMgetDataString(60060, 0) ?? "").Trim();
                                                                
                                // This conversion rule applies to all forty doubles. An empty or
                                // absent string becomes 0; otherwise the text must parse under
                                // NumberStyles.Float plus AllowThousands in the invariant culture,
                                // or an exception naming the slot is thrown. For example
                                // "1,234.50" gives 1234.5, "-12" gives -12 and "1.5E3" gives 1500.
                                // The comma is read only as a group separator, so "12,5" gives
                                // 125, while "abc" throws "Invalid ValueTopn1".
                                double dValueTopn1;
                                if (sValueTopn1 == "")
                                    dValueTopn1 = 0;
                                else if (!double.TryParse(sValueTopn1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueTopn1))
                                    throw new Exception("Invalid ValueTopn1");
                                // A missing field and an explicit "0" both yield 0, so the sink
                                // cannot tell them apart for the double slots, whereas an absent
                                // string slot stays visibly empty.
                                double dValueTopn2;
                                if (sValueTopn2 == "")
                                    dValueTopn2 = 0;
                                else if (!double.TryParse(sValueTopn2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueTopn2))
                                    throw new Exception("Invalid ValueTopn2");
                                double dValueTopn3;
                                if (sValueTopn3 == "")
                                    dValueTopn3 = 0;
                                else if (!double.TryParse(sValueTopn3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueTopn3))
                                    throw new Exception("Invalid ValueTopn3");
                                double dValueTopn4;
                                if (sValueTopn4 == "")
                                    dValueTopn4 = 0;
                                else if (!double.TryParse(sValueTopn4, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueTopn4))
                                    throw new Exception("Invalid ValueTopn4");
                                double dValueTopn5;
                                if (sValueTopn5 == "")
                                    dValueTopn5 = 0;
                                else if (!double.TryParse(sValueTopn5, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueTopn5))
                                    throw new Exception("Invalid ValueTopn5");
                                double dValueTopn6;
                                if (sValueTopn6 == "")
                                    dValueTopn6 = 0;
                                else if (!double.TryParse(sValueTopn6, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueTopn6))
                                    throw new Exception("Invalid ValueTopn6");
                                double dValueTopn7;
                                if (sValueTopn7 == "")
                                    dValueTopn7 = 0;
                                else if (!double.TryParse(sValueTopn7, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueTopn7))
                                    throw new Exception("Invalid ValueTopn7");
                                double dValueTopn8;
                                if (sValueTopn8 == "")
                                    dValueTopn8 = 0;
                                else if (!double.TryParse(sValueTopn8, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueTopn8))
                                    throw new Exception("Invalid ValueTopn8");
                                double dValueTopn9;
                                if (sValueTopn9 == "")
                                    dValueTopn9 = 0;
                                else if (!double.TryParse(sValueTopn9, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueTopn9))
                                    throw new Exception("Invalid ValueTopn9");
                                double dValueTopn10;
                                if (sValueTopn10 == "")
                                    dValueTopn10 = 0;
                                else if (!double.TryParse(sValueTopn10, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueTopn10))
                                    throw new Exception("Invalid ValueTopn10");
                                // The bottom value slots follow the same rule. A failure here, as
                                // anywhere in this block, is thrown before SendTopnValues, so each
                                // message is either sent complete or not sent at all.
                                double dValueBotn1;
                                if (sValueBotn1 == "")
                                    dValueBotn1 = 0;
                                else if (!double.TryParse(sValueBotn1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueBotn1))
                                    throw new Exception("Invalid ValueBotn1");
                                double dValueBotn2;
                                if (sValueBotn2 == "")
                                    dValueBotn2 = 0;
                                else if (!double.TryParse(sValueBotn2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueBotn2))
                                    throw new Exception("Invalid ValueBotn2");
                                double dValueBotn3;
                                if (sValueBotn3 == "")
                                    dValueBotn3 = 0;
                                else if (!double.TryParse(sValueBotn3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueBotn3))
                                    throw new Exception("Invalid ValueBotn3");
                                double dValueBotn4;
                                if (sValueBotn4 == "")
                                    dValueBotn4 = 0;
                                else if (!double.TryParse(sValueBotn4, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueBotn4))
                                    throw new Exception("Invalid ValueBotn4");
                                double dValueBotn5;
                                if (sValueBotn5 == "")
                                    dValueBotn5 = 0;
                                else if (!double.TryParse(sValueBotn5, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueBotn5))
                                    throw new Exception("Invalid ValueBotn5");
                                double dValueBotn6;
                                if (sValueBotn6 == "")
                                    dValueBotn6 = 0;
                                else if (!double.TryParse(sValueBotn6, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueBotn6))
                                    throw new Exception("Invalid ValueBotn6");
                                double dValueBotn7;
                                if (sValueBotn7 == "")
                                    dValueBotn7 = 0;
                                else if (!double.TryParse(sValueBotn7, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueBotn7))
                                    throw new Exception("Invalid ValueBotn7");
                                double dValueBotn8;
                                if (sValueBotn8 == "")
                                    dValueBotn8 = 0;
                                else if (!double.TryParse(sValueBotn8, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueBotn8))
                                    throw new Exception("Invalid ValueBotn8");
                                double dValueBotn9;
                                if (sValueBotn9 == "")
                                    dValueBotn9 = 0;
                                else if (!double.TryParse(sValueBotn9, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueBotn9))
                                    throw new Exception("Invalid ValueBotn9");
                                double dValueBotn10;
                                if (sValueBotn10 == "")
                                    dValueBotn10 = 0;
                                else if (!double.TryParse(sValueBotn10, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValueBotn10))
                                    throw new Exception("Invalid ValueBotn10");
                                // The previous-close slots use the same rule. The exception text
                                // names the slot, so a bad first slot reaches the sink as
                                // ErrorNotify text "[GetTopnValuesCB_notify]: Invalid
                                // PrevCloseTopn1".
                                double dPrevCloseTopn1;
                                if (sPrevCloseTopn1 == "")
                                    dPrevCloseTopn1 = 0;
                                else if (!double.TryParse(sPrevCloseTopn1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseTopn1))
                                    throw new Exception("Invalid PrevCloseTopn1");
                                double dPrevCloseTopn2;
                                if (sPrevCloseTopn2 == "")
                                    dPrevCloseTopn2 = 0;
                                else if (!double.TryParse(sPrevCloseTopn2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseTopn2))
                                    throw new Exception("Invalid PrevCloseTopn2");
                                double dPrevCloseTopn3;
                                if (sPrevCloseTopn3 == "")
                                    dPrevCloseTopn3 = 0;
                                else if (!double.TryParse(sPrevCloseTopn3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseTopn3))
                                    throw new Exception("Invalid PrevCloseTopn3");
                                double dPrevCloseTopn4;
                                if (sPrevCloseTopn4 == "")
                                    dPrevCloseTopn4 = 0;
                                else if (!double.TryParse(sPrevCloseTopn4, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseTopn4))
                                    throw new Exception("Invalid PrevCloseTopn4");
                                double dPrevCloseTopn5;
                                if (sPrevCloseTopn5 == "")
                                    dPrevCloseTopn5 = 0;
                                else if (!double.TryParse(sPrevCloseTopn5, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseTopn5))
                                    throw new Exception("Invalid PrevCloseTopn5");
                                double dPrevCloseTopn6;
                                if (sPrevCloseTopn6 == "")
                                    dPrevCloseTopn6 = 0;
                                else if (!double.TryParse(sPrevCloseTopn6, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseTopn6))
                                    throw new Exception("Invalid PrevCloseTopn6");
                                double dPrevCloseTopn7;
                                if (sPrevCloseTopn7 == "")
                                    dPrevCloseTopn7 = 0;
                                else if (!double.TryParse(sPrevCloseTopn7, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseTopn7))
                                    throw new Exception("Invalid PrevCloseTopn7");
                                double dPrevCloseTopn8;
                                if (sPrevCloseTopn8 == "")
                                    dPrevCloseTopn8 = 0;
                                else if (!double.TryParse(sPrevCloseTopn8, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseTopn8))
                                    throw new Exception("Invalid PrevCloseTopn8");
                                double dPrevCloseTopn9;
                                if (sPrevCloseTopn9 == "")
                                    dPrevCloseTopn9 = 0;
                                else if (!double.TryParse(sPrevCloseTopn9, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseTopn9))
                                    throw new Exception("Invalid PrevCloseTopn9");
                                double dPrevCloseTopn10;
                                if (sPrevCloseTopn10 == "")
                                    dPrevCloseTopn10 = 0;
                                else if (!double.TryParse(sPrevCloseTopn10, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseTopn10))
                                    throw new Exception("Invalid PrevCloseTopn10");
                                // The conversion order is fixed: all value slots, then all
                                // previous-close slots, each running top 1–10 before bottom 1–10.
                                // When several strings are bad, only the first one in this order
                                // is reported.
                                double dPrevCloseBotn1;
                                if (sPrevCloseBotn1 == "")
                                    dPrevCloseBotn1 = 0;
                                else if (!double.TryParse(sPrevCloseBotn1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseBotn1))
                                    throw new Exception("Invalid PrevCloseBotn1");
                                double dPrevCloseBotn2;
                                if (sPrevCloseBotn2 == "")
                                    dPrevCloseBotn2 = 0;
                                else if (!double.TryParse(sPrevCloseBotn2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseBotn2))
                                    throw new Exception("Invalid PrevCloseBotn2");
                                double dPrevCloseBotn3;
                                if (sPrevCloseBotn3 == "")
                                    dPrevCloseBotn3 = 0;
                                else if (!double.TryParse(sPrevCloseBotn3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseBotn3))
                                    throw new Exception("Invalid PrevCloseBotn3");
                                double dPrevCloseBotn4;
                                if (sPrevCloseBotn4 == "")
                                    dPrevCloseBotn4 = 0;
                                else if (!double.TryParse(sPrevCloseBotn4, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseBotn4))
                                    throw new Exception("Invalid PrevCloseBotn4");
                                double dPrevCloseBotn5;
                                if (sPrevCloseBotn5 == "")
                                    dPrevCloseBotn5 = 0;
                                else if (!double.TryParse(sPrevCloseBotn5, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseBotn5))
                                    throw new Exception("Invalid PrevCloseBotn5");
                                double dPrevCloseBotn6;
                                if (sPrevCloseBotn6 == "")
                                    dPrevCloseBotn6 = 0;
                                else if (!double.TryParse(sPrevCloseBotn6, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseBotn6))
                                    throw new Exception("Invalid PrevCloseBotn6");
                                double dPrevCloseBotn7;
                                if (sPrevCloseBotn7 == "")
                                    dPrevCloseBotn7 = 0;
                                else if (!double.TryParse(sPrevCloseBotn7, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseBotn7))
                                    throw new Exception("Invalid PrevCloseBotn7");
                                double dPrevCloseBotn8;
                                if (sPrevCloseBotn8 == "")
                                    dPrevCloseBotn8 = 0;
                                else if (!double.TryParse(sPrevCloseBotn8, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseBotn8))
                                    throw new Exception("Invalid PrevCloseBotn8");
                                double dPrevCloseBotn9;
                                if (sPrevCloseBotn9 == "")
                                    dPrevCloseBotn9 = 0;
                                else if (!double.TryParse(sPrevCloseBotn9, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseBotn9))
                                    throw new Exception("Invalid PrevCloseBotn9");
                                // After this block each of the forty doubles holds either 0 or its
                                // parsed value, because every failing branch throws instead of
                                // continuing.
                                double dPrevCloseBotn10;
                                if (sPrevCloseBotn10 == "")
                                    dPrevCloseBotn10 = 0;
                                else if (!double.TryParse(sPrevCloseBotn10, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrevCloseBotn10))
                                    throw new Exception("Invalid PrevCloseBotn10");
                                
                                // The 82 arguments are positional. They run as exchange, symbol,
                                // the twenty NetOI strings, the twenty LTQ strings, the twenty
                                // value doubles and the twenty previous-close doubles, each group
                                // ordered top 1–10 and then bottom 1–10. Neighbouring arguments
                                // share a type, so a reordering here would still compile and would
                                // shift data into the wrong slot.
                                CGeneral.oINestRespCB.SendTopnValues(sExchange, sSymbol, sTop1NetOI, sTop2NetOI, sTop3NetOI,
                                                                     sTop4NetOI, sTop5NetOI, sTop6NetOI, sTop7NetOI,
                                                                     sTop8NetOI, sTop9NetOI, sTop10NetOI, sBot1NetOI,
                                                                     sBot2NetOI, sBot3NetOI, sBot4NetOI, sBot5NetOI,
                                                                     sBot6NetOI, sBot7NetOI, sBot8NetOI, sBot9NetOI,
                                                                     sBot10NetOI, sTop1LTQ, sTop2LTQ, sTop3LTQ,
                                                                     sTop4LTQ, sTop5LTQ, sTop6LTQ, sTop7LTQ, sTop8LTQ,
                                                                     sTop9LTQ, sTop10LTQ, sBot1LTQ, sBot2LTQ, sBot3LTQ,
                                                                     sBot4LTQ, sBot5LTQ, sBot6LTQ, sBot7LTQ, sBot8LTQ,
                                                                     sBot9LTQ, sBot10LTQ, dValueTopn1, dValueTopn2,
                                                                     dValueTopn3, dValueTopn4, dValueTopn5,
                                                                     dValueTopn6, dValueTopn7, dValueTopn8,
                                                                     dValueTopn9, dValueTopn10, dValueBotn1,
                                                                     dValueBotn2, dValueBotn3, dValueBotn4,
                                                                     dValueBotn5, dValueBotn6, dValueBotn7,
                                                                     dValueBotn8, dValueBotn9, dValueBotn10,
                                                                     dPrevCloseTopn1, dPrevCloseTopn2,
                                                                     dPrevCloseTopn3, dPrevCloseTopn4,
                                                                     dPrevCloseTopn5, dPrevCloseTopn6,
                                                                     dPrevCloseTopn7, dPrevCloseTopn8,
                                                                     dPrevCloseTopn9, dPrevCloseTopn10,
                                                                     dPrevCloseBotn1, dPrevCloseBotn2, dPrevCloseBotn3,
                                                                     dPrevCloseBotn4, dPrevCloseBotn5, dPrevCloseBotn6,
                                                                     dPrevCloseBotn7, dPrevCloseBotn8, dPrevCloseBotn9,
                                                                     dPrevCloseBotn10);
                            }

                            // Reached only when the loop finished without an exception; for an
                            // empty message list this call directly follows Start.
                            CGeneral.oINestRespCB.GetTopnValuesEnd();
                        }
                        else
                        {
                            // On the failure path every RP_CODE entry is appended with a pipe,
                            // then all trailing pipes are trimmed. For example the entries "E1"
                            // and "E2" give "E1|E2|", trimmed to "E1|E2". A null entry adds
                            // nothing, so "E1" followed by null gives "E1||", trimmed to "E1".
                            sMessage = "";
                            for (int i = 0; i <= oNM1.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage = sMessage + oNM1.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            // The exception is caught just below, so the codes reach the sink only
                            // as ErrorNotify text and never reach the caller of notify.
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Every exception raised in this method ends here and is reported once, with 0 as
                // the first argument and the bracketed class tag before the message. Nothing is
                // rethrown.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + e.Message);
            }
        }
    }
}
