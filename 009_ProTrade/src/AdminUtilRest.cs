/*
 * Queries the admin server for maintenance windows and turns its JSON reply into a string
 * dictionary handed to a caller-supplied callback. UnderMaintenance checks the app-wide areas and
 * reads a fixed three-entry list. IsUnderMaintenance sends an activity plus a source and target
 * segment and reads one or two entries. Both post through NetworkManager.PostPronorriVanAdminData
 * and parse in a private response method run from the network callback, so results arrive
 * asynchronously. A key is added only when its entry reports status "1", so a missing key means
 * that area isn't under maintenance.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ProTrade
{
    public class AdminUtilRest : IAdminUtilService
    {
        public void UnderMaintenance(Action<Dictionary<string, string>, string> responseCallback)
        {
            String sUrl = ServerUrl.UnderMaintenance_URL;
            // The request body is empty; the endpoint alone selects which check the server runs.
            NetworkManager.PostPronorriVanAdminData(sUrl, "", (o) =>
            {
                UnderMaintenanceResponse(o, responseCallback);
            });

        }

        private void UnderMaintenanceResponse(object data, Action<Dictionary<string, string>, string> responseCallback)
        {
            // Stays null unless the reply carries a non-empty data object whose status is SUCCESS
            // and whose list has entries, so the callback can receive null rather than an empty
            // dictionary.
            Dictionary<string, string> underMaintenanceDictionary = null;
            JObject dataObj = (JObject)data;
            if (dataObj["data"].GetCount() > 0)
            {
                JObject response = (JObject)dataObj["data"];
                if (response["status"].ToString().Equals("SUCCESS", StringComparison.OrdinalIgnoreCase))
                {
                    JArray responseList = (JArray)response["data"];
                    if (responseList.Count > 0)
                    {
                        underMaintenanceDictionary = new Dictionary<string, string>();

                        // Entries are read by position: index 0 is the DP flag, 1 the FT flag and
                        // 2 the Web flag, each adding its message only when its status is "1".
                        if (responseList[0]["status"].ToString() == "1")
                        {
                            underMaintenanceDictionary.Add(Keys.IsDPMaintenance, "true");
                            underMaintenanceDictionary.Add(Keys.DPMaintenanceMessage, responseList[0]["message"].ToString());
                        }

                        if (responseList[1]["status"].ToString() == "1")
                        {
                            underMaintenanceDictionary.Add(Keys.IsFTMaintenance, "true");
                            underMaintenanceDictionary.Add(Keys.FTMaintenanceMessage, responseList[1]["message"].ToString());
                        }

                        //Web
                        if (responseList[2]["status"].ToString() == "1")
                        {
                            underMaintenanceDictionary.Add(Keys.IsWebMaintenance, "true");
                            underMaintenanceDictionary.Add(Keys.WebMaintenanceMessage, responseList[2]["message"].ToString());
                        }
                    }
                }
            }

            // The outer status string is passed through unchanged, whatever the inner parse found.
            responseCallback(underMaintenanceDictionary, dataObj["status"].ToString());
        }

        //Drill down level segment base maintenance window response
        public void IsUnderMaintenance(string Activity, string FromSegmentType, string TargetSegmentType, Action<Dictionary<string, string>, int, string> responseCallback)
        {
            JObject requestObj = new JObject();
            requestObj.Add("activityType", Activity);
            requestObj.Add("segment", FromSegmentType);
            requestObj.Add("targetSegment", TargetSegmentType);

            NetworkManager.PostPronorriVanAdminData(ServerUrl.SegmentLevelUnderMaintenanceURL, requestObj.ToString(), (o) =>
            {
                IsUnderMaintenanceResponse(o, responseCallback, Activity);
            });


        }
        private void IsUnderMaintenanceResponse(object data, Action<Dictionary<string, string>, int, string> responseCallback, string Activity)
        {
            // Unlike UnderMaintenance, this dictionary is never null; it is empty when nothing is
            // under maintenance or the call failed.
            Dictionary<string, string> underMaintenanceDictionary = new Dictionary<string, string>();
            JObject dataObj = (JObject)data;
            // Any outer status other than 1 is reported as -1 below, while error_message is always
            // passed through as the message.
            int status = Convert.ToInt32(dataObj["status"].ToString());
            string message = dataObj["error_message"].ToString();
            if (status == 1)
            {
                JObject response = (JObject)dataObj["data"];

                // If the outer status is 1 but the inner status isn't SUCCESS, the callback still
                // gets status 1 with an empty dictionary.
                if (response["status"].ToString().Equals("SUCCESS", StringComparison.OrdinalIgnoreCase))
                {
                    JArray responseList = (JArray)response["data"];
                    if (responseList.Count > 0)
                    {
                        if (Utility.ParseInt(responseList[0]["status"].ToString()) == 1)
                        {
                            underMaintenanceDictionary.Add("IsUnderMaintenance", "true");
                            underMaintenanceDictionary.Add("message", responseList[0]["message"].ToString());
                        }

                        // A second entry is read only for the ISFT activity, matched
                        // case-sensitively, and its keys carry the ISTF_ prefix so they don't
                        // clash with the first entry's keys.
                        if (responseList.Count > 1)
                        {
                            if (Activity.Equals("ISFT"))
                            {
                                if (Utility.ParseInt(responseList[1]["status"].ToString()) == 1)
                                {
                                    underMaintenanceDictionary.Add("ISTF_IsUnderMaintenance", "true");
                                    underMaintenanceDictionary.Add("ISTF_message", responseList[1]["message"].ToString());
                                }
                            }
                        }

                    }
                }
            }
            else
            {
                status = -1;
            }
            

            responseCallback(underMaintenanceDictionary,status,message);

        }
    }

}
