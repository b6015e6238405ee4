/*
 * Bundles a row's data object with its cell settings and a callback that takes the cell, settings
 * and data; all three are fixed at construction.
 */
using System;
namespace ProTrade
{
	public class DataModelWrapper
	{
		public object _DataModel
		{
			get;
			private set;
		}

		public HSTableCellConfigModel _HSTableCellConfigModel { get; private set; }

		public Action<HSTModelBaseCell, HSTableCellConfigModel, object> _Callback { get; private set; }

		public DataModelWrapper(object dm, HSTableCellConfigModel cm, Action<HSTModelBaseCell,HSTableCellConfigModel,object> cb)
		{
            _DataModel = dm;
            _HSTableCellConfigModel = cm;
			_Callback = cb;	
		}
	}
}
