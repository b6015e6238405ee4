/*
 * Loads the holdings once from a bundled JSON file into a single lazily created instance, then
 * builds a grouped tree on request. GetGroupBy groups the raw array by the first key through
 * GroupBy, then regroups each group's raw children by the second and third keys and attaches the
 * results as subvalues. It then copies the tree through GetArray, which drops the raw children,
 * and wraps the top groups in a root node whose value is their sum. Every id comes from one
 * counter shared by all calls over the instance's life.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ProTrade
{
    public class PortfolioSource
    {
        const string CONSTITUENTS_FILE_NAME = "Portfolio.Json.ChartPack.json";
        /// <summary>
        /// Starts at 1 and is never reset, so ids stay unique across calls on the instance, but the
        /// same grouping gets different ids on each call.
        /// </summary>
        private int idCount = 1;

        JArray FileDataArray;

        private static PortfolioSource instance;

        public static PortfolioSource Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PortfolioSource();
                }
                return instance;
            }
        }

        private PortfolioSource()
        {
            // Runs only once, on the first Instance access, so later calls reuse the parsed array.
            string content = Utility.ReadFile(CONSTITUENTS_FILE_NAME);

            FileDataArray = JArray.Parse(content);
        }

        public JObject GetGroupBy(string aggregate, JArray groupKey, string title)
        {
            if (FileDataArray == null)
                return new JObject();

            JArray data = new JArray() ;
            Log.print("Data Count: " + FileDataArray.Count);

            // With no keys, data stays empty and the root comes back with value 0 and no
            // subvalues.
            if (groupKey.Count >= 1)
            {
                data = GroupBy(FileDataArray, groupKey[0].ToString(), aggregate);
                Log.print("Group By Count: " + data.Count);
                if (groupKey.Count >= 2)
                {
                    foreach (JObject item in data)
                    {
                        JArray tempData = (JArray)item["child"];
                        JArray tempValue1 = GroupBy(tempData, groupKey[1].ToString(), aggregate);
                        if (groupKey.Count >= 3)
                        {
                            foreach (JObject item2 in tempValue1)
                            {
                                JArray tempData2 = (JArray)item2["child"];
                                JArray tempValue2 = GroupBy(tempData2, groupKey[2].ToString(), aggregate);
                                // Third-level groups hang on each second-level group, and each
                                // group still holds its raw child holdings until GetArray copies
                                // the tree.
                                item2["subvalues"] = tempValue2;
                            }
                        }
                        item["subvalues"] = tempValue1;
                    }
                }
            }
            double value = 0;
            JArray subValues = new JArray();
            foreach (JObject item in data)
            {
                // The copy keeps only name, id, value and subvalues, so raw holdings never reach
                // the returned tree.
                subValues.Add(GetArray(item));
                value += double.Parse(item["value"].ToString());
            }

            // The root takes its id after all group ids are handed out, so it is larger than every
            // id beneath it.
            return new JObject()
            {
                { "name", title },
                { "id", idCount++},
                 { "value", value},
                 { "subvalues", subValues }
            };
        }

        private JObject GetArray(JObject data)
        {
            JObject JO = new JObject();
            JO["name"] = data["name"];
            JO["id"] = data["id"];
            JO["value"] = data["value"];
            if (data["subvalues"] != null)
            {
                JArray subval = new JArray();
                foreach (JObject item in data["subvalues"])
                {
                    subval.Add(GetArray(item));
                }
                JO["subvalues"] = subval;
            }
            return JO;
        }

        /// <summary>
        /// Buckets items by the string form of the groupKey field and sums the aggregate field per
        /// bucket. For example, sectors A, A, B with values 10, 5, 7 give A = 15 with two children
        /// and B = 7 with one.
        /// </summary>
        private JArray GroupBy(JArray inputArray, string groupKey, string aggregate)
        {
            JArray output = new JArray();
            Dictionary<string, JObject> key = new Dictionary<string, JObject>();
            foreach (JToken JTItem in inputArray)
            {
                string keyValue = JTItem[groupKey].ToString();

                if (key.ContainsKey(keyValue))
                {
                    double agg;
                    // TryParse leaves agg at 0 for a non-numeric value, so that holding joins its
                    // group but adds nothing to the total.
                    double.TryParse(JTItem[aggregate].ToString(), out agg);
                    JObject temp = key[keyValue];
                    temp["value"] = double.Parse(temp["value"].ToString()) + agg;
                    JArray tempJA = (JArray)temp["child"];
                    tempJA.Add(JTItem);
                    key[keyValue] = temp;
                }
                else
                {
                    double agg;
                    double.TryParse(JTItem[aggregate].ToString(), out agg);
                    JArray tempJA = new JArray();
                    tempJA.Add(JTItem);

                    JObject temp = new JObject();
                    temp["value"] = agg;
                    temp["name"] = keyValue;
                    // A new id is drawn only when a key is first seen, so each group gets exactly
                    // one id.
                    temp["id"] = idCount++;
                    temp["child"] = tempJA;

                    key[keyValue] = temp;
                }
            }
            foreach (KeyValuePair<string, JObject> item in key)
            {
                output.Add(item.Value);
            }
            return output;
        }
    }
}
