using com.prideren.omne.om;
using System;
using System.Text;
using System.Collections;

namespace com.prideren.omne.cache
{
/// <summary>OmneCache acts a a pub-sub cache for ticking data.</summary>
///
/// <version>$Revision$</version>

public class OmneCache : OMPrimal
{

/// <summary>Primitive data structure maps key strings to CacheEntry objects.</summary>

private IDictionary PRI_oEntries;

/// <summary>Integer array of item-key field IDs for the underlying
/// QuoteSession map.</summary>

private int[] PRI_aiKeys;

/// <summary>String array of item-keys of the underlying
/// QuoteSession map.</summary>

private string[] PRI_asKeys;

/// <summary>List of entries updated since last call to getChanged.</summary>

private IList PRI_oChanged;

/// <summary>List used to return results of getChanged.</summary>

private IList PRI_oRetChanged;

/// <summary>Counter for total number of updates across all entries.</summary>

private long PRI_lPermUpdates;

/// <summary>Counter for number of updates across all entries since last
/// list retrieval.</summary>

private long PRI_lCurUpdates;

/// <summary>Size to initialize the map with to reduce rehashing.</summary>

private int PRI_iSize;

/// <summary>Timestamp for last cache update.</summary>

private DateTime PRI_oLastUpdate;

/// <summary>Flag denoting whether the queue has received updates or not.</summary>

private bool PRI_bUpdated;

/// <summary>
/// OmneCache constructor sets item-key fields.
/// A common use is to request a universal key ("configuration_list")
/// on a QuoteSession and sort by a report index field. To cache this format,
/// OmneCache requires a field to manage the dictionary (key) on. In this
/// case, we would pass field 48 as the only item key.
/// 
/// Example:
/// // Request all prices
/// OmneQuoteSession oQS = new OmneQuoteSession("configuration_list");
/// 
/// // Add request blocks...
/// 
/// // Sort by the price table ID (field 1025)
/// oQS.getRequest().OMsetReportIndex(new int[] {1025});
/// oQS.requestSnapshot();
/// 
/// // Key the cache by the named security (field 55)
/// OmneCache oCache = new OmneCache(256, new int[] {55});
/// </summary>
///
/// <param name="aiKeys">The item-keys for the request.</param>

public OmneCache(int[] aiKeys) : this(1001, aiKeys)
{
}

/// <summary>
/// OmneCache constructor sets item-key fields and initial size.
/// A common use is to request a universal key ("configuration_list")
/// on a QuoteSession and sort by a report index field. To cache this format,
/// OmneCache requires a field to manage the dictionary (key) on. In this
/// case, we would pass field 48 as the only item key. A more complicated
/// key would be to pass an array of fields, such as {48, 1025} if required.
/// Note: The item key fields must always be specified in the same order for
/// OmneCache instances to work correctly.
/// 
/// Example:
/// // Request all prices
/// OmneQuoteSession oQS = new OmneQuoteSession("configuration_list");
/// 
/// // Add request blocks...
/// 
/// // Sort by the price table ID (field 1025)
/// oQS.getRequest().OMsetReportIndex(new int[] {1025});
/// oQS.requestSnapshot();
/// 
/// // Key the cache by the 'named security' field (field 55)
/// OmneCache oCache = new OmneCache(256, new int[] {55});
/// </summary>
///
/// <param name="iSize">The initial size of the map;set to minimize rehashing.</param>
///
/// <param name="aiKeys">The item-keys for the request.</param>

public OmneCache(int iSize, int[] aiKeys)
{
if (iSize <= 0)
throw OMErrors.OMcreate(6, this, "OmneCache");

if (aiKeys == null)
throw OMErrors.OMcreate(11, this, "OmneCache");

for (int i=0; i < aiKeys.Length; i++)
{
if (aiKeys[i] < 0 || aiKeys[i] > 65535)
    throw OMErrors.OMcreate(6, this, "OmneCache");
}

PRI_aiKeys = new int[aiKeys.Length];
PRI_asKeys = new string[aiKeys.Length];

for (int i=0; i < aiKeys.Length; i++)
PRI_aiKeys[i] = aiKeys[i];

PRI_iSize = iSize;
PRI_oEntries = new Hashtable(PRI_iSize);
PRI_oChanged = new ArrayList();
PRI_oRetChanged = new ArrayList();
}

/// <summary>
/// Sets the message used to update the cache.  The message is merged into
/// all previous message updates and a dictionary key is created for
/// updates using the key field information supplied to the OmneCache
/// on instantiation.  The Cache is updated with the 'key' OMNM and contains
/// the aggregation of all 'current' and 'previous' messages.  
/// </summary>
///
/// <param name="oNm">The data being cached.</param>
///
/// <returns>Returns true if the entry was updated, false otherwise.</returns>
    
/// <seealso cref="OmneCache">

public bool update(OMNM oNm)
{
string sKey;
CacheEntry oEntry;

if ((sKey = getKey(oNm)) == null)
    return false;

oEntry = (CacheEntry)PRI_oEntries[sKey];

if (oEntry == null)
{
oEntry = new CacheEntry(PRI_asKeys);
PRI_oEntries[sKey] = oEntry;
}

if (oEntry.update(oNm))
{
PRI_oChanged.Add(oEntry);
}

PRI_oLastUpdate = DateTime.Now;
PRI_bUpdated = true;
PRI_lPermUpdates++;
PRI_lCurUpdates++;

return true;
}

/// <summary>This method returns the list of *only* the cache entries which
/// have been modified.  It is up to the caller to get the list and
/// examine each entry out of the list.  Each entry is guaranteed to be in
/// a 'consistent' state throughout as the current thread will not process
/// any new data while the list is being navigated.
///
/// <pre>
/// IList oChangedList = oCache.getChanged();
/// Console.WriteLine("changed entries: " + oChangedList.Count);
///
/// for (int i=0,n=oChangedList.Count; i &lt; n; i++)
/// {
/// OMNM oNm = (OMNM) oChangedList[i];
/// Console.WriteLine("item key values: " + oNm.OMgetDataString(48,0) + " " + oNm.OMgetDataString(1026,0));
/// Console.WriteLine("        contents: " + oNm.OMserialize());
/// }
/// </pre></summary>
///
/// <returns>Returns an IList of all modified entries.</returns>
///
/// <seealso cref="OmneCache">

public IList getChanged()
{
CacheEntry oEntry;

PRI_oRetChanged.Clear();

    for( int i = 0, length = PRI_oChanged.Count; i < length; i++)
    {
    oEntry = (CacheEntry)PRI_oChanged[i];
    PRI_oRetChanged.Add(oEntry.oCurData);
    oEntry.oCurData = new OMNM();
    for (int j = 0; j < PRI_aiKeys.Length; j++)
        oEntry.oCurData.OMaddData(PRI_aiKeys[j], oEntry.asKeys[j]);
    oEntry.lCurUpdates = 0;
    oEntry.bChanged = false;
    }
PRI_oChanged.Clear();
PRI_lCurUpdates = 0;
return PRI_oRetChanged;
}

/// <summary>String representation of the OmneCache.</summary>
///
/// <returns>Text description of the OmneCache.</returns>
///
/// <seealso cref="OmneCache">

public override string ToString()
{
StringBuilder oSB = new StringBuilder();
oSB.Append("OmneCache[");

for(int i = 0; i < PRI_aiKeys.Length; i++)
{
oSB.Append(PRI_aiKeys[i]);
if (i < PRI_aiKeys.Length-1)
    oSB.Append(", ");
}

oSB.Append("] (");
oSB.Append(PRI_oEntries.Count + " keys, ");
oSB.Append(PRI_oChanged.Count + " modified");
oSB.Append(")");

return oSB.ToString();
}

/// <summary>Dump String representation of the OmneCache.</summary>
///
/// <returns>Text description of the OmneCache.</returns>
///
/// <seealso cref="OmneCache">

public void dump(StringBuilder oBuf)
{
  oBuf.Append("\n                          <OmneCache>\n");
  oBuf.Append("\n                  Key fields : ");
  for(int i = 0; i < PRI_aiKeys.Length; i++)
  {
    oBuf.Append(PRI_aiKeys[i] + " ");
  }
  oBuf.Append("\n                  Total keys : " + PRI_oEntries.Count);
  oBuf.Append("\n               Modified keys : " + PRI_oChanged.Count);
  oBuf.Append("\n              Global updates : " + PRI_lPermUpdates);
  oBuf.Append("\n                    Map size : " + PRI_iSize);
  oBuf.Append("\nUpdates since last retrieval : " + PRI_lCurUpdates);
  oBuf.Append("\n            Last update time : ");

  if (PRI_bUpdated)
    oBuf.Append(OMMisc.OMgetFmtTime(PRI_oLastUpdate, 9));

  oBuf.Append("\n\n");
  if (PRI_oChanged.Count > 0)
  {
    oBuf.Append("             <Keys modified since list retrieval>");
    oBuf.Append("\n\n");
  }

  for(int i = 0, length = PRI_oChanged.Count; i < length; i++)
  {
    for(int j = 0; j < PRI_aiKeys.Length; j++)
    {
      oBuf.Append(((CacheEntry)PRI_oChanged[i]).asKeys[j] + " ");
    }
    oBuf.Append("\n");
  }

  oBuf.Append("\n");
  if (PRI_oEntries.Count > 0)
  {
    oBuf.Append("                        <Cache contents>");
    oBuf.Append("\n\n");
  }

  foreach(DictionaryEntry oEntry in PRI_oEntries)
  {
    oBuf.Append(oEntry.Value);
  }

}

// utility method to create cache key
    
private string getKey(OMNM oNm)
{
  StringBuilder oSB = new StringBuilder(256);
  int iLen;

  for(int i = 0; i < PRI_aiKeys.Length; i++)
  {
    if (oNm.OMgetFieldCount(PRI_aiKeys[i]) == 0)
      return null;

    PRI_asKeys[i] = oNm.OMgetDataString(PRI_aiKeys[i], 0);
    iLen = PRI_asKeys[i].Length;

    oSB.Append(Convert.ToString(iLen));
    oSB.Append(PRI_asKeys[i]);
  }

  return oSB.ToString();
}

}


}
