/*
 * Requests the list of account product types from the admin server and parses the reply into
 * ProductTypeModel items. It also posts an open-account form and passes the raw reply straight
 * back to the caller.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace DalvoVio
{
  class OpenAccountRest : IOpenAccountServices
  {
		public void ProductType(Action<ObservableCollection<ProductTypeModel>,Int32,String> responseCallback)
		{
			NetworkManager.GetDalvovioPlusAdminData(ServerUrl.Open_Account_Product_Type, "", (obj) => {ProcessProductType((object)obj, responseCallback);});
		}

		public void ProcessProductType(object data, Action<ObservableCollection<ProductTypeModel>, Int32,String> responseCallback)
		{
			var respMsg = (JObject)data;
			// Status is read twice: cast to int for the callback, and parsed again for the success
			// check below.
			int response = (int)respMsg["status"];
			string message = respMsg["error_message"].ToString();
			ObservableCollection<ProductTypeModel> Data = new ObservableCollection<ProductTypeModel>();
			if (Utility.ParseInt(respMsg["status"].ToString()) == 1)
			{
				JArray jsonData = (JArray)respMsg["data"];

				foreach (JObject jsonArray in jsonData)
				{
					ProductTypeModel productModel = new ProductTypeModel();
					productModel.id = jsonArray["id"].ToString();
					productModel.category_name = jsonArray["category_name"].ToString();
					productModel.category_type = jsonArray["category_type"].ToString();
					productModel.category_desc = jsonArray["category_desc"].ToString();
					// enterprise_id is cast to int, so it must be numeric in the reply.
					productModel.enterprise_id = (int)jsonArray["enterprise_id"];
					Data.Add(productModel);
				}
				// Success replaces the message with "OK". On failure the message comes from
				// data.emsg instead of error_message.
				message = "OK";
			}
			else
			{
				message = respMsg["data"]["emsg"].ToString();
			}
			responseCallback.Invoke(Data, response, message);
		}


		public void PronorriVanOpenAccount(JObject UserDetailDict, Action<object> responseCallback)
		{
			// This post takes no bool argument, and the reply is forwarded without any parsing.
			NetworkManager.PostDalvovioPlusAdminData(ServerUrl.OpenAccountPRONorriVan, UserDetailDict.ToString(), (obj) => { responseCallback.Invoke(obj); });
		}
  }
}
