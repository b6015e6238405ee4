/*
 * Receives events from a stock search: a picked scrip, leaving the search, and adding a list of
 * scrips under an optional watchlist name.
 */
using System;
using System.Collections.Generic;

namespace ProTrade
{
    //esta interfaz esta creada para la buscar las acciones por su nombre
    public interface IStockSearchListener
    {
        void SelectedItem(ScripModel scripModel);
        void OnBackClicked(bool isScripAdded);
        void OnAddClicked(List<ScripModel> ScripModelList, String Watchlistname = null);
    }
}
