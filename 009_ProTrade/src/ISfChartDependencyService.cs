/*
 * Converts a double value, as used for chart values, into a DateTime through one method.
 */
using System;

namespace ProTrade
{
    public interface ISfChartDependencyService
    {
        DateTime ConvertDateTime(double value);
    }
}
