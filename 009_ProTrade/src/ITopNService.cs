/*
 * Top-mover lookups: GetTopKeys yields a raw JArray, and GetTopN takes a category, basket and top
 * type and yields ScripModel rows.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;

namespace ProTrade
{
    // esta interfaz contiene metodos con informacion de las acciones top
    public interface ITopNService
    {
        void GetTopKeys(Action<JArray, int, string> responseCallback);
        void GetTopN(string Category, string Basket, string Toptype, Action<ObservableCollection<ScripModel>, int, string> responseCallback);
    }
}
