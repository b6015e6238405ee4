/*
 * Contract with three callbacks: two take no arguments, and one passes a parameter dictionary, a
 * column name list and a boolean.
 */
using System;
using System.Collections.Generic;

namespace ProTrade
{
    public interface StockSearchViewDelegate
    {
        void clearData();

        void enableEntryPoint();

        void sendParameter(Dictionary<string, Object> paramDict, List<String> columsArray, Boolean isTrkd);
    }
}
