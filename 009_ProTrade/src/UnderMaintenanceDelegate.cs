/*
 * Notifies a listener of maintenance, passing string key-value details and a flag for the no-data
 * case.
 */
using System.Collections.Generic;

namespace ProTrade
{
    //interface que contiene metodos que la aplicacion utiliza cuando se esta en 
    //mantenimiento
    public interface UnderMaintenanceDelegate
    {
        void UnderMaintenance(Dictionary<string, string> MaintenanceDict, bool isNoData);
    }
}
