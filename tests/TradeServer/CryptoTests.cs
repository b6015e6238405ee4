using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ProTrade;
using Xunit;

namespace Tests.TradeServer
{
    public class CryptoTests : IClassFixture<Backend>
    {
        private readonly Backend backend;

        public CryptoTests(Backend backend)
        {
            this.backend = backend;
        }

        [Fact]
        public async Task Handshake_key3_and_session_token_carry_the_login_chain()
        {
            Crypto crypto = new Crypto();
            JToken initial = await backend.Post("rest/GetInitialKey", null);
            string key1 = Encoding.UTF8.GetString(Convert.FromBase64String((string)initial["publicKey"]));
            crypto.setTomcatName((string)initial["tomcatCount"]);

            JToken key3Reply = await backend.Post("rest/GetPreAuthenticationKey", crypto.prepareParameters(crypto.GetPublicKey2Str(), key1));
            string key3 = crypto.Decrypt((string)key3Reply["publicKey3"]);

            JObject login = new JObject { ["uid"] = "TEST1", ["pwd"] = crypto.password("Test@123"), ["Imei"] = "guid", ["Source"] = "MOB" };
            JToken valid = await backend.Post("rest/ValidPwd;jsessionid=TU9CSUxF." + new Crypto().getTomcatName(), crypto.prepareParameters(login.ToString(), key3));
            Assert.Equal("Ok", (string)valid["stat"]);
            Assert.Equal(2, ((string)valid["sIndex"]).Split('|').Length);

            await backend.Post("rest/SendOnMailOTP", crypto.prepareParameters(new JObject { ["uid"] = "TEST1" }.ToString(), key3));
            string otp = ((string)backend.Store.Outbox.Last()["body"]).Split(' ').Last();
            JToken sealedReply = await backend.Post("rest/ValidOTP", crypto.prepareParameters(new JObject { ["uid"] = "TEST1", ["Pwd"] = otp, ["Source"] = "MOB" }.ToString(), key3));
            JObject session = JObject.Parse(crypto.Decrypt((string)sealedReply["jEncResp"]));
            JToken user = await backend.Post("rest/DefaultLogin", crypto.prepareParameters(new JObject { ["uid"] = "TEST1", ["imei"] = "guid" }.ToString(), (string)session["sUserToken"]));
            Assert.Equal("TEST1", (string)user["sAccountId"]);

            login["pwd"] = crypto.password("wrong");
            JToken wrong = await backend.Post("rest/ValidPwd", crypto.prepareParameters(login.ToString(), key3));
            Assert.Equal("Not_Ok", (string)wrong["stat"]);
        }
    }
}
