// Stand-in for the trading server that CSNest talks to: one request being answered, and the helpers that build messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using com.prideren.omne.om;

namespace OmneServer
{
    public class NestCtx
    {
        public NestServer Server;
        public NestState State;
        public NestLink Link;
        public OMNM Rq;
        public List<string> lstErrors = new List<string>();
        public OMNM oStatus = new OMNM();
        public List<OMNM> lstRows = new List<OMNM>();
        public List<Action> lstAfter = new List<Action>();

        public string S(int iFieldId, int iIndex = 0)
        {
            return (Rq.OMgetDataString(iFieldId, iIndex) ?? "").Trim();
        }

        public List<string> All(int iFieldId)
        {
            List<string> lstValues = new List<string>();
            for (int i = 0; i < Rq.OMgetFieldCount(iFieldId); i++)
                lstValues.Add(S(iFieldId, i));
            return lstValues;
        }

        public double D(int iFieldId)
        {
            double dValue;
            return double.TryParse(S(iFieldId), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue) ? dValue : 0;
        }

        public long L(int iFieldId)
        {
            return (long)Math.Round(D(iFieldId));
        }

        public bool Has(int iFieldId)
        {
            return S(iFieldId) != "";
        }

        public void Fail(string sText)
        {
            lstErrors.Add(sText);
        }

        public void Row(params object[] aoPairs)
        {
            lstRows.Add(Nest.Nm(aoPairs));
        }

        public void Top(params object[] aoPairs)
        {
            Nest.Add(oStatus, aoPairs);
        }

        // The user this connection logged in as; fails the request when there is none.
        public NestUser User()
        {
            NestUser oUser;
            if (Link.sUser != null && State.dctUsers.TryGetValue(Link.sUser, out oUser))
                return oUser;
            Fail("Session not logged in");
            return null;
        }

        // A client account the logged-in user may act for.
        public bool Mine(NestUser oUser, string sAccount)
        {
            if (oUser.Accounts.Contains(sAccount))
                return true;
            Fail("Account " + sAccount + " is not mapped to user " + oUser.Id);
            return false;
        }
    }

    public static class Nest
    {
        public static string F(object oValue)
        {
            switch (oValue)
            {
                case null: return null;
                case string s: return s;
                case double d: return d.ToString("0.##", CultureInfo.InvariantCulture);
                case DateTime t: return t.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                case bool b: return b ? "Y" : "N";
                default: return Convert.ToString(oValue, CultureInfo.InvariantCulture);
            }
        }

        // Adds (field id, value) pairs; a list value adds one value per element, a null value adds nothing.
        public static void Add(OMNM oNm, params object[] aoPairs)
        {
            for (int i = 0; i + 1 < aoPairs.Length; i += 2)
            {
                int iFieldId = Convert.ToInt32(aoPairs[i]);
                if (aoPairs[i + 1] is byte[] abData)
                    oNm.OMaddData(iFieldId, abData);
                else if (aoPairs[i + 1] is IEnumerable && !(aoPairs[i + 1] is string))
                {
                    foreach (object oValue in (IEnumerable)aoPairs[i + 1])
                        oNm.OMaddData(iFieldId, F(oValue));
                }
                else if (aoPairs[i + 1] != null)
                    oNm.OMaddData(iFieldId, F(aoPairs[i + 1]));
            }
        }

        public static OMNM Nm(params object[] aoPairs)
        {
            OMNM oNm = new OMNM();
            Add(oNm, aoPairs);
            return oNm;
        }

        // Prices in market data messages are in paise.
        public static long P(double dRupees)
        {
            return (long)Math.Round(dRupees * 100);
        }

        public static string Time(DateTime t)
        {
            return t.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static bool Compare(double dValue, string sOperation, double dTarget)
        {
            switch (sOperation)
            {
                case ">": return dValue > dTarget;
                case ">=": return dValue >= dTarget;
                case "<": return dValue < dTarget;
                case "<=": return dValue <= dTarget;
                case "!=": return dValue != dTarget;
                default: return dValue == dTarget;
            }
        }
    }
}
